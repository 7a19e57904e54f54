/*
 * Spawns a field of moving star sprites around a target. CreateStars makes a new parent object
 * and, for each star entry, a random number of child objects. Each child gets a sprite renderer
 * and SpriteSize, SpriteMove and SpriteWarp components set up from that entry's ranges. OnValidate
 * keeps the distance settings consistent in the editor.
 */
using UnityEngine;
using DorvoTec;

namespace MelvaFen
{
    public class StarsEmitter : MonoBehaviour
    {
        [SerializeField] private Transform target;

        public StarsEmitterSettings settings;

        private void OnValidate()
        {
            // Negative distances are reset to 1, and the spawn distance is capped at the maximum.
            // For example, maxDistance -3 and spawnDistance 5 both end up as 1.
            if (settings.maxDistance < 0)
                settings.maxDistance = 1;
            if (settings.spawnDistance < 0)
                settings.spawnDistance = 1;
            if(settings.spawnDistance > settings.maxDistance)
                settings.spawnDistance = settings.maxDistance;
        }

        [System.Serializable]
        public struct Star
        {
            /// <summary>
            /// Each Vector2 here is a min..max range passed to Random.Range, with x as the lower
            /// bound and y as the upper.
            /// </summary>
            public Vector2 Size, Velocity;
            /// <summary>
            /// A count range read through x and y. Integer Random.Range excludes the upper bound,
            /// so (3, 6) yields 3 to 5 stars.
            /// </summary>
            public IntVector2 Sum;
            public float WarpPeriod, VelRate;
            public Sprite Sample;
            /// <summary>
            /// Filled by CreateStars with the objects made for this entry, and replaced on each
            /// call.
            /// </summary>
            public GameObject[] Generated;
            public bool fromCenter;
        }

        [System.Serializable]
        public struct StarsEmitterSettings
        {
            public Star[] stars;
            public int sortingOrder;
            public float maxDistance, spawnDistance;
        }

        public void CreateStars()
        {
            int amount;
            Transform starsParent = new GameObject().transform;
            // Found on the target or one of its parents, and the same body is handed to every
            // star's SpriteWarp.
            Rigidbody2D rb = target.GetComponentInParent<Rigidbody2D>();
            starsParent.name = "MovingStars";

            // Action with stars
            for (int i = 0; i < settings.stars.Length; i++)
            {
                amount = Random.Range(settings.stars[i].Sum.x, settings.stars[i].Sum.y);
                settings.stars[i].Generated = new GameObject[amount];

                for (int j = 0; j < amount; j++)
                {
                    settings.stars[i].Generated[j] = new GameObject();
                    settings.stars[i].Generated[j].name = "star";
                    settings.stars[i].Generated[j].transform.SetParent(starsParent);
                    settings.stars[i].Generated[j].transform.localPosition = Vector3.zero;

                    // STAR COMPONENTS
                    settings.stars[i].Generated[j].AddComponent<SpriteRenderer>();
                    settings.stars[i].Generated[j].GetComponent<SpriteRenderer>().sprite = settings.stars[i].Sample;
                    settings.stars[i].Generated[j].GetComponent<SpriteRenderer>().sortingOrder = settings.sortingOrder;

                    settings.stars[i].Generated[j].AddComponent<SpriteSize>();
                    settings.stars[i].Generated[j].GetComponent<SpriteSize>().preserveAspect = true;
                    // Only the width comes from the Size range; the height is left as the
                    // component had it, with aspect preservation on.
                    Vector2 temp = settings.stars[i].Generated[j].GetComponent<SpriteSize>().size;
                    temp.x = Random.Range(settings.stars[i].Size.x, settings.stars[i].Size.y);
                    settings.stars[i].Generated[j].GetComponent<SpriteSize>().size = temp;
                    
                    settings.stars[i].Generated[j].AddComponent<SpriteMove>();
                    // Uses the target-following overload. Stars respawn within spawnDistance of
                    // the target, wrap when farther than maxDistance on either axis, keep their
                    // renderer on, and take a speed from the Velocity range.
                    settings.stars[i].Generated[j].GetComponent<SpriteMove>().
                        Initialize(settings.spawnDistance, 
                        new Vector2(settings.maxDistance, settings.maxDistance),
                        Random.Range(settings.stars[i].Velocity.x, settings.stars[i].Velocity.y), 
                        false, target.transform, settings.stars[i].fromCenter);
                    settings.stars[i].Generated[j].AddComponent<SpriteWarp>();
                    settings.stars[i].Generated[j].GetComponent<SpriteWarp>().Initialize(rb, 
                        settings.stars[i].WarpPeriod, 
                        settings.stars[i].VelRate);
                }
            }
        }
    }
}
