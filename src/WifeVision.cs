/*
 * Each frame, WifeVision checks every item in the interaction controller's manifest. It records an
 * item lying inside a flat cone in front of VisionRoot that is VisionAngle wide and VisionDistance
 * long. When several items qualify, the last one in manifest order is kept. A gizmo draws the
 * cone's two edges.
 */
using UnityEngine;


public enum Room
{
    Den,
    LivingRoom,
    BedRoom,
    Kitchen,
    BathRoom,
    Balcony
}


public class WifeVision : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public Transform VisionRoot;
    [HideInInspector]
    public HideableItem FoundItem;
    public float VisionAngle = 45.0f;
    public float VisionDistance = 5.0f;


    // Update is called once per frame
    void Update()
    {
        FoundItem = null;
        var itemManifest = PlayerInteractionController.GInteractionController.GetItemManifest();

        foreach (HideableItem item in itemManifest)
        {
            Vector3 itemPos = item.TransformRef.position;
            // Moving the item to the root's height keeps the test horizontal, so the item's height
            // has no effect.
            itemPos.y = VisionRoot.position.y;

            Vector3 dirToItem = itemPos - VisionRoot.position;

            if (dirToItem.magnitude < VisionDistance)
            {
                float dot = Vector3.Dot(dirToItem.normalized, VisionRoot.forward);
                // Testing the dot against the cosine of half the angle accepts items up to
                // VisionAngle/2 to either side. At 45 degrees the threshold is cos 22.5°, about
                // 0.924.
                if (dot >= Mathf.Cos(VisionAngle / 2 * Mathf.Deg2Rad))
                {
                    FoundItem = item;
                }
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;

        float rads = VisionAngle / 2 * Mathf.Deg2Rad;
        // Each edge is local forward turned by half the angle and scaled to VisionDistance, which
        // matches the test in Update.
        Vector3 rayOne = VisionRoot.TransformDirection(new Vector3(Mathf.Sin(rads), 0, Mathf.Cos(rads))) * VisionDistance;
        Vector3 rayTwo = VisionRoot.TransformDirection(new Vector3(Mathf.Sin(-rads), 0, Mathf.Cos(-rads))) * VisionDistance;


        Vector3 pos = VisionRoot.position;
        Gizmos.DrawRay(pos, rayOne);
        Gizmos.DrawRay(pos, rayTwo);
    }
}
