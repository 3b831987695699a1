/*
 * Moves a single pulsing arrow to point at where a troop enters the map, then puts it back at its
 * starting spot. Awake records the start position and a screen-derived horizontal limit.
 * FollowTroopDeploy rotates the arrow, clamps and tweens its position, and restarts a coroutine
 * that returns the arrow after 1.5 seconds, so repeated calls keep it showing.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class ArrowManager : MonoBehaviour
{
    public enum DirectionArrow
    {
        UP,
        DOWN,
        LEFT,
        RIGHT
    }

    private static ArrowManager instance;

    private Transform trans;
    private Vector3 posBegin;
    private float camWidthMax;
    private Vector3 pos;
    private Coroutine hideArrow;

    public static ArrowManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<ArrowManager>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        trans = transform;
        posBegin = trans.position;
        trans.DOScale(Vector3.one * 0.9f, 0.4f).SetLoops(-1);

        // The horizontal limit grows with aspect ratio: a 1920x1080 screen gives 1920/1080*3.2 ≈
        // 5.69 world units.
        camWidthMax = (float) Screen.width / Screen.height * 3.2f;
    }

    public void FollowTroopDeploy(Transform enemy, DirectionArrow arrow)
    {
        switch (arrow)
        {
            case DirectionArrow.UP:
                trans.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                break;
            case DirectionArrow.DOWN:
                trans.localRotation = Quaternion.Euler(new Vector3(0, 0, -180));
                break;
            case DirectionArrow.LEFT:
                trans.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                break;
            case DirectionArrow.RIGHT:
                trans.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                break;
        }

        // logic check clamp
        pos.x = Mathf.Clamp(enemy.position.x, -camWidthMax + 0.5f, camWidthMax);
		// The left edge is pulled in by 0.5 units, while the vertical range is fixed; pos.z is
		// never assigned, so it stays 0.
		pos.y = Mathf.Clamp(enemy.position.y, -2.7f, 3.2f);
        trans.DOMove(pos, 0.05f);
        // Stopping the pending coroutine means only the latest deploy's 1.5 s timer resets the
        // arrow.
        if (hideArrow != null)
            StopCoroutine(hideArrow);
        hideArrow = StartCoroutine(HideArrow());
    }

    private IEnumerator HideArrow()
    {
        yield return new WaitForSeconds(1.5f);
        trans.position = posBegin;
    }
}
