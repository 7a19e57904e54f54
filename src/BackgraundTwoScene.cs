/*
 * Scrolls a two-scene backdrop by moving named layers along local x each frame, at the shared
 * speed times a per-layer parallax factor. Start looks up every layer by object name once, and
 * Update then advances each layer on its own. Repeating layers are chains of equally spaced tiles
 * laid out from the leftmost tile. Once that tile passes a threshold, the rightmost tile jumps to
 * the left end and the references rotate. The two rock layers instead jump to a random x after
 * passing 120, and the front one also gets a random sprite.
 */
using UnityEngine;

public class BackgraundTwoScene : MonoBehaviour
{
    [SerializeField] Sprite[] front_rock_sp;
    Transform sky0;
    Transform sky1;
    Transform sky2;

    Transform mountain0;
    Transform mountain1;

    Transform mountain00;
    Transform mountain10;

    Transform mountain01;
    Transform mountain11;

    Transform sand0;
    Transform sand1;

    Transform city0;
    Transform city1;

    Transform ground0;
    Transform ground1;
    Transform ground2;
    Transform ground3;

    Transform road0;
    Transform road1;
    Transform road2;

    Transform rock;

    Transform front_rock;

    /// <summary>
    /// Not serialized and not assigned in this class, so it stays 0 and forms one end of the rock
    /// respawn range.
    /// </summary>
    float min_rock_spawn;

    float min_frock_spawn;


    /// <summary>
    /// Scratch position shared by all move methods. Each one reloads it from a transform before
    /// use, so no value carries over between them.
    /// </summary>
    Vector3 vec;


    /// <summary>
    /// Negative, and every move subtracts it, so layers travel toward +x. A layer with factor f
    /// moves 40*f units per second, for example sky at 0.28 and ground at 32.
    /// </summary>
    float speed = -40; // speed background

    // parallax speed
    float sky_speed = 0.007f;
    float mountain_speed0 = 0.010f;
    float mountain_speed1 = 0.02f;
    float mountain_speed = 0.03f;
    float sand_speed = 0.65f;
    float city_speed = 0.5f;
    float ground_speed = 0.8f;
    float rock_speed = 0.9f;
    float front_rock_speed = 1.1f;
    float max_rock_spawn = -200;
    float max_frock_spawn = -200;
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find returns null for a missing or inactive object, so a renamed or disabled
        // layer makes the .transform access throw here.
        sky0 = GameObject.Find("sky").transform;
        sky1 = GameObject.Find("sky1").transform;
        sky2 = GameObject.Find("sky2").transform;

        mountain0 = GameObject.Find("mountain0").transform;
        mountain1 = GameObject.Find("mountain1").transform;

        mountain00 = GameObject.Find("mountain00").transform;
        mountain10 = GameObject.Find("mountain10").transform;

        mountain01 = GameObject.Find("mountain01").transform;
        mountain11 = GameObject.Find("mountain11").transform;

        sand0 = GameObject.Find("sand0").transform;
        sand1 = GameObject.Find("sand1").transform;

        city0 = GameObject.Find("city0").transform;
        city1 = GameObject.Find("city1").transform;

        ground0 = GameObject.Find("ground0").transform;
        ground1 = GameObject.Find("ground1").transform;
        ground2 = GameObject.Find("ground2").transform;
        ground3 = GameObject.Find("ground3").transform;

        road0 = GameObject.Find("road0").transform;
        road1 = GameObject.Find("road1").transform;
        road2 = GameObject.Find("road2").transform;

        rock = GameObject.Find("rock").transform;

        front_rock = GameObject.Find("frontRock").transform;

    }

    // Update is called once per frame
    void Update()
    {
        SkyMove();

        MountainMove();
        MountainMove0();
        MountainMove1();

        SandMove();

        CityMove();

        GroundMove();

        RoadMove();

        RockMove();

        FrontRockMove();
    }

    private void FrontRockMove()
    {
        vec = front_rock.localPosition;
        vec.x -= speed * front_rock_speed * Time.deltaTime;
        front_rock.localPosition = vec;
        // Past local x 120 the rock is recycled to the left.
        if (front_rock.localPosition.x > 120)
        {
            vec = front_rock.localPosition;
            // The new x is drawn between the two spawn limits, while y and z are kept.
            vec.x = Random.Range(min_frock_spawn, max_frock_spawn);
            front_rock.localPosition = vec;
            // The int overload excludes its upper bound, so any index of front_rock_sp can be
            // picked; an empty array throws here.
            front_rock.gameObject.GetComponent<SpriteRenderer>().sprite = front_rock_sp[Random.Range(0, front_rock_sp.Length)];
        }
    }

    private void RockMove()
    {
        vec = rock.localPosition;
        vec.x -= speed * rock_speed * Time.deltaTime;
        rock.localPosition = vec;
        if (rock.localPosition.x > 120)
        {
            vec = rock.localPosition;
            vec.x = Random.Range(min_rock_spawn, max_rock_spawn);
            rock.localPosition = vec;
        }
    }

    private void RoadMove()
    {
        vec = road0.localPosition;
        // The road has no parallax factor, so it moves at the full 40 units per second.
        vec.x -= speed * Time.deltaTime;
        road0.localPosition = vec;
        // The other tiles are re-placed at fixed 37-unit steps from road0 every frame, so only
        // road0 carries the real movement.
        vec.x += 37;
        road1.localPosition = vec;
        vec.x += 37;
        road2.localPosition = vec;
        // Example: with road0 at 37.5, road2 sits at 111.5. After rotation the old road2 becomes
        // road0 at 0.5, which is 37 left of the old road0.
        if (road0.localPosition.x > 37)
        {

            // The rotation must keep the chain order, because the next frame lays the tiles out
            // again starting from road0.
            Transform tmp = road2;
            road2 = road1;
            road1 = road0;
            road0 = tmp;
            vec = road1.localPosition;
            vec.x -= 37;
            road0.localPosition = vec;
        }
    }

    private void GroundMove()
    {
        vec = ground0.localPosition;
        vec.x -= speed * ground_speed * Time.deltaTime;
        ground0.localPosition = vec;
        vec.x += 22.11f;
        ground1.localPosition = vec;
        vec.x += 22.11f;
        ground2.localPosition = vec;
        vec.x += 22.11f;
        ground3.localPosition = vec;
        // Same recycling as RoadMove, with four tiles 22.11 apart and a threshold equal to the
        // spacing.
        if (ground0.localPosition.x > 22.11f)
        {

            Transform tmp = ground3;
            ground3 = ground2;
            ground2 = ground1;
            ground1 = ground0;
            ground0 = tmp;
            vec = ground1.localPosition;
            vec.x -= 22.11f;
            ground0.localPosition = vec;
        }
    }

    private void CityMove()
    {
        vec = city0.localPosition;
        vec.x -= speed * city_speed * Time.deltaTime;
        city0.localPosition = vec;
        vec.x += 39f;
        city1.localPosition = vec;
        // The threshold of 24 is below the 39 spacing, so the swap fires early: city0 at 24.1 with
        // city1 at 63.1 sends city1 to -14.9.
        if (city0.localPosition.x > 24)
        {

            Transform tmp = city1;
            city1 = city0;
            city0 = tmp;
            vec = city1.localPosition;
            vec.x -= 39f;
            city0.localPosition = vec;
        }
    }

    private void SandMove()
    {
        vec = sand0.localPosition;
        vec.x -= speed * sand_speed * Time.deltaTime;
        sand0.localPosition = vec;
        vec.x += 39;
        sand1.localPosition = vec;
        // Two tiles 39 apart, recycled once sand0 passes 34.
        if (sand0.localPosition.x > 34)
        {

            Transform tmp = sand1;
            sand1 = sand0;
            sand0 = tmp;
            vec = sand1.localPosition;
            vec.x -= 39;
            sand0.localPosition = vec;
        }
    }

    private void MountainMove0()
    {
        vec = mountain00.localPosition;
        vec.x -= speed * mountain_speed0 * Time.deltaTime;
        mountain00.localPosition = vec;
        vec.x += 60;
        mountain10.localPosition = vec;
        if (mountain00.localPosition.x > 43)
        {

            // The swap order differs from the other layers, but the result is the same: the old
            // mountain10 is placed 60 left of the old mountain00.
            Transform tmp = mountain00;
            mountain00 = mountain10;
            mountain10 = tmp;
            vec = mountain10.localPosition;
            vec.x -= 60;
            mountain00.localPosition = vec;
        }
    }

    private void MountainMove1()
    {
        vec = mountain01.localPosition;
        vec.x -= speed * mountain_speed1 * Time.deltaTime;
        mountain01.localPosition = vec;
        vec.x += 102;
        mountain11.localPosition = vec;
        // Two tiles 102 apart, recycled once mountain01 passes 40.
        if (mountain01.localPosition.x > 40)
        {

            Transform tmp = mountain11;
            mountain11 = mountain01;
            mountain01 = tmp;
            vec = mountain11.localPosition;
            vec.x -= 102;
            mountain01.localPosition = vec;
        }
    }

    private void MountainMove()
    {
        vec = mountain0.localPosition;
        vec.x -= speed * mountain_speed * Time.deltaTime;
        mountain0.localPosition = vec;
        vec.x += 69;
        mountain1.localPosition = vec;
        // Two tiles 69 apart, recycled once mountain0 passes 37.
        if (mountain0.localPosition.x > 37)
        {

            Transform tmp = mountain1;
            mountain1 = mountain0;
            mountain0 = tmp;
            vec = mountain1.localPosition;
            vec.x -= 69;
            mountain0.localPosition = vec;
        }
    }

    private void SkyMove()
    {
        vec = sky0.localPosition;
        vec.x -= speed * sky_speed * Time.deltaTime;
        sky0.localPosition = vec;
        vec.x += 30.122f;
        sky1.localPosition = vec;
        vec.x += 30.122f;
        sky2.localPosition = vec;
     
        
        // The three sky tiles are spaced 30.122 apart and recycle like the road.
        if (sky0.localPosition.x > 30.122f)
        {

            Transform tmp = sky2;
            sky2 = sky1;
            sky1 = sky0;
            sky0 = tmp;
            vec = sky1.localPosition;
            vec.x -= 30.122f;
            sky0.localPosition = vec;
            // The moved tile gets an x scale of exactly 1 or -1, opposite in sign to its new right
            // neighbour, so adjacent sky tiles alternate between mirrored and unmirrored.
            vec = sky0.localScale;
            if (sky1.localScale.x < 0)
            {
                vec.x = 1;
            }
            else
            {
                vec.x = -1;
            }            
            sky0.localScale = vec;
        }
    }
}
