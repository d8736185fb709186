/*
 * Walks one cat along a fixed list of waypoints and destroys it at the end. Awake builds the
 * hard-coded paths and gives the cat a random body material. FollowLeftPath or FollowRightPath
 * hands a path to StartPath, which places the cat on its first point and picks a speed. FollowPath
 * then tweens to each remaining point in turn, turns the cat to face each leg, and calls itself
 * from the tween's completion with the rest of the list. When the list is empty, the GameObject is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using DG.Tweening;

public class CatController : MonoBehaviour
{
    public List<Material> catMaterials;

    bool walking = false;

    Animator animator;

    float speed;

    /// <summary>
    /// Unit direction of the current leg, set by SetVelocity.
    /// </summary>
    public Vector3 velocity;

    public void Awake()
    {
        leftPath = new List<Vector3>() {
            new Vector3(19.13f, 0.24f, 2.9f),
            new Vector3(9.17f, 0.24f, -4.42f),
            new Vector3(9.17f, 0.24f, -32.42f),
            new Vector3(9.17f, -3.03f, -54.43f),
        };

        rightPath = new List<Vector3>() {
            new Vector3(-9.79f, 0.1f, 21.48f),
            new Vector3(-9.79f, 0.1f, -39.74f),
            new Vector3(-9.79f, -3.72f, -59.04f),
        };

        // The reversed right path uses its own lane at x = -8.08 instead of -9.79. After Reverse
        // it starts at the far end, z = -59.04, and ends at z = 21.48.
        rightPathReverse = new List<Vector3>() {
            new Vector3(-8.08f, 0.1f, 21.48f),
            new Vector3(-8.08f, 0.1f, -39.74f),
            new Vector3(-8.08f, -3.72f, -59.04f),
        };

        rightPathReverse.Reverse();

        animator = transform.Find("Mesh").GetComponent<Animator>();

        var skinnedMeshRenderer = transform.Find("Mesh").Find("BODY").GetComponent<SkinnedMeshRenderer>();
        skinnedMeshRenderer.material = catMaterials.PickRandom<Material>();
    }

    void Idle()
    {
        animator.SetBool(walkingHash, false);
        animator.Play("Idle", -1, Random.value);
    }

    void OnEnable()
    {
        Idle();
    }

    public void FollowLeftPath()
    {
        // The left path is copied, while the right paths are passed as they are. This does no
        // harm, because StartPath and FollowPath only read them through GetRange copies.
        List<Vector3> path = new List<Vector3>(leftPath);

        StartPath(path);
    }

    public void FollowRightPath(bool reversed)
    {
        List<Vector3> path = rightPath;
        if (reversed)
        {
            path = rightPathReverse;
        }
        StartPath(path);
    }

    /// <summary>
    /// Scales the speed by a random factor between 0.5 and 1.5, never going below 1. For example,
    /// speed 3 with Random.value 0.2 gives 3 + 3 * -0.3 = 2.1.
    /// </summary>
    float changeSpeedAtPathStep(float previousSpeed)
    {
        float changePercentage = -0.5f + Random.value;
        float newSpeed = previousSpeed + previousSpeed * changePercentage;
        if (newSpeed < 1)
        {
            newSpeed = 1;
        }
        return newSpeed;
    }

    void StartPath(List<Vector3> path)
    {
        // The integer form of Random.Range excludes its maximum, so the start speed is 2 or 3 and
        // the animator runs at 1 or 1.5 times speed.
        SetSpeed(Random.Range(2, 4));
        animator.SetBool(walkingHash, true);

        LogPath(path);

        // The cat jumps to the first point, and only the remaining points become tween targets. A
        // path with one point therefore destroys the cat on the first FollowPath call.
        transform.position = path[0];
        var modPath = path.GetRange(1, path.Count - 1);

        LogPath(modPath);

        FollowPath(modPath);
    }

    void SetSpeed(float speed)
    {
        this.speed = speed;
        animator.speed = speed/2;
    }

    private static void LogPath(List<Vector3> path)
    {
        string log = string.Empty;

        foreach(var p in path)
        {
            log += p.ToString() + ",";
        }
        Debug.Log(log);
    }

    void FollowPath(List<Vector3> path)
    {
        if (path.Count == 0)
        {
            Destroy(gameObject);
            return;
        }

        Debug.Log("FOLLOW"+path.Count);

        var dest = path[0];

        Debug.Log("DESTINATION" + dest);

        Vector3 velocity =
            (dest - transform.position).normalized;

        SetVelocity(velocity);

        // Each leg takes distance divided by speed seconds, at constant speed. The first left leg
        // is about 12.36 units, so it takes about 6.18 s at speed 2.
        float duration = (dest - transform.position).magnitude / speed; 

        var sequence = transform.DOMove(path[0], duration).SetEase(Ease.Linear).OnComplete(delegate ()
        {
            SetSpeed(changeSpeedAtPathStep(speed));
            var modPath = path.GetRange(1, path.Count - 1);
            FollowPath(modPath);
        });
    }

    /// <summary>
    /// Faces the cat along the given direction by rotating it about the world Y axis by the negated
    /// angle that VectorHelper.SignedAngle reports between the direction and +Z.
    /// </summary>
    public void SetVelocity(Vector3 velocity)
    {
        this.velocity = velocity;

        Vector3 from = new Vector3(0, 0, 1);

        float angle = VectorHelper.SignedAngle(velocity, from, new Vector3(0, 1, 0));

        transform.rotation = Quaternion.Euler(0, -angle, 0);
    }

    void SetWalking(bool walking)
    {
        this.walking = walking;
        animator.SetBool(walkingHash, walking);
    }

    public List<Vector3> leftPath;
    public List<Vector3> leftPathReverse;
    public List<Vector3> rightPath;
    public List<Vector3> rightPathReverse;


    /// <summary>
    /// Cached hash of the walking animator parameter, used by Idle, StartPath and SetWalking.
    /// </summary>
    int walkingHash = Animator.StringToHash("walking");
}
