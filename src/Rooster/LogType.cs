/*
 * Holds string constants named after logged events for more-games, ads, daily activity, installs,
 * clicks, views and exits, each decoded from an encoded string when the type is first used.
 */
namespace Rooster
{
    public class LogType
    {
        /// <summary>
        /// These are static fields rather than constants, so they are decoded at runtime and any
        /// code can reassign them.
        /// </summary>
        public static string MOREGAME_LOG = EncryptManager.decode("GR0TC0kMDAs=");
        public static string GAME_AD_LOG = EncryptManager.decode("ExMMC28J");
        public static string ACTIVE_IN_DAY_LOG = EncryptManager.decode("FREVB1gIKAAsTxE=");
        public static string INSTALL_IN_DAY_LOG = EncryptManager.decode("HRwSGk8BDScGagkM");
        public static string CLICK_LOG = EncryptManager.decode("Fx4IDUU=");
        public static string CLICK_AD_IN_MOREGAME = EncryptManager.decode("Fx4IDUUsBScGYwcHCyAVHwQ=");
        public static string VIEW_LOG = EncryptManager.decode("AhsEGQ==");
        public static string INSTALL_LOG = EncryptManager.decode("HRwSGk8BDQ==");
        public static string EXIT_GAME_LOG = EncryptManager.decode("EQoIGmkMDAs=");
        public static string EXIT_GAME_CLICK_LOG = EncryptManager.decode("Fx4IDUUkDysQRxwyDwoR");
    }
}
