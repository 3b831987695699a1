// Stand-in for the RenbeDor Facebook plug-in: records what was asked, reaches no social network.
using UnityEngine;

namespace RenbeDor
{
    /// <summary>
    /// Facebook start-up, recorded.
    /// </summary>
    public class RenbeDorMain
    {
        private static RenbeDorMain instance = new RenbeDorMain();

        public static RenbeDorMain Instance
        {
            get { return instance; }
        }

        public void Init()
        {
            Engine.Record("RenbeDor: Init");
        }
    }

    /// <summary>
    /// Invites and feed posts, recorded.
    /// </summary>
    public class RenbeDorFB
    {
        private static RenbeDorFB instance = new RenbeDorFB();

        public static RenbeDorFB Instance
        {
            get { return instance; }
        }

        public void InviteFB()
        {
            Engine.Record("RenbeDor: InviteFB");
        }

        public void PostFeed(string message, string name, string description, string link, string picture)
        {
            Engine.Record("RenbeDor: PostFeed " + message + " | " + name + " | " + description + " | " + link + " | " + picture);
        }
    }
}
