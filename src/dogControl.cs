/*
 * Moves a dog along a queue of intermediate waypoints and then to a target on the ground plane. It
 * eases its speed and takes its height from a downward raycast repeated every 1.5 seconds. Update
 * does the steering while isActive is set, and freeze_animation and unfreeze_animation pause and
 * resume it. activatedog plays a bite; after DeadHunter.action_dog_time, deactivatedog stops the
 * dog and hides its object three seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class dogControl : MonoBehaviour
{
	private Transform tr;
    public SphereCollider dogcollider;
	public Animation doganimation;
	
	public bool isActive;
    public bool irse;
    public Transform initialpos;
	public Transform targetOfthePerson;
	private float old_anim_speed;
	public List<Transform> waypoints_intermedios;
	private float posY;
	public LayerMask onlyRaycast;
	public Transform dog_raycast;

	private float actualspeed=3f;
	private float targetspeed=3f;

    // Use this for initialization
    void Start()
    {
        tr = transform;
        doganimation.Play("run");

        InvokeRepeating("rayYaxis", 1f, 1.5f);
        rayYaxis();
    }



    float sqrDistmax = 10f;
    // Update is called once per frame
    void Update()
    {
        // With no target, only the wanted speed is zeroed; position and rotation are left
        // untouched.
        if (!isActive) return;
        if (targetOfthePerson == null)
        {
            targetspeed = 0f;
            return;
        }
        // Speed changes by at most 0.5 per second, so going from 3 to 0 takes six seconds.
        actualspeed = Mathf.MoveTowards(actualspeed, targetspeed, 0.5f*Time.deltaTime);


        Vector3 pos = targetOfthePerson.position;
        Vector3 finalpos = new Vector3(pos.x, tr.position.y, targetOfthePerson.position.z);

        if (waypoints_intermedios.Count > 0)
        {
            Vector3 difvector = waypoints_intermedios[0].position - tr.position;
            float sqrMag = difvector.sqrMagnitude;
            sqrDistmax = sqrMag;
            // The squared distance includes height. A limit of 0.5 means the dog must come within
            // about 0.71 units of a waypoint before it is dropped from the front of the queue.
            if (sqrMag < 0.5f)
            {
                waypoints_intermedios.RemoveAt(0);
            }
        }
        else
        {
            Vector3 difvector = targetOfthePerson.position - tr.position;
            float sqrMag = difvector.sqrMagnitude;
            sqrDistmax = sqrMag;
            // Within about 0.45 units of the target, the target is cleared, so next frame Update
            // returns early.
            if (sqrMag < 0.2f)
            {
                targetOfthePerson = null;
                targetspeed = 0f;
            }
        }

        if (waypoints_intermedios.Count > 0)
        {
            Vector3 p = waypoints_intermedios[0].position;
            finalpos = new Vector3(p.x, tr.position.y, waypoints_intermedios[0].position.z);
        } 
 

        // Height comes from posY, the last raycast result, not from the target or waypoint.
        finalpos = new Vector3(finalpos.x, posY, finalpos.z);

        //change Y axis the map;


        tr.position = Vector3.MoveTowards(tr.position, finalpos, Time.deltaTime * actualspeed * 1f);
        if (Mathf.Abs(tr.position.y - posY) > 0.05f)
        {
            tr.position = Vector3.Lerp(tr.position, new Vector3(tr.position.x, finalpos.y, tr.position.z), Time.deltaTime * 1f);
        }




        Vector3 relativePos = finalpos - tr.position;
        Quaternion rotation = Quaternion.LookRotation(relativePos);

        Quaternion from = tr.rotation;
        Quaternion to = rotation;
        // Quaternion.Lerp clamps its factor to 1, so at an actualspeed of 2 or more the dog turns
        // to face its goal in a single frame.
        tr.rotation = Quaternion.Lerp(from, to, actualspeed * 0.5f);
    }



    public void freeze_animation()
    {
        if (doganimation)
        {
            // The wanted speed is saved so unfreeze_animation can restore it. Both speeds are
            // restored directly, with no easing back up.
            old_anim_speed = targetspeed;
            actualspeed = 0;
            doganimation.Stop();
            isActive=false;
        }
    }
    public void unfreeze_animation()
    {
        if (doganimation)
        {
            targetspeed = old_anim_speed;
            actualspeed = old_anim_speed;
            isActive = true;
            doganimation.Play();
        }
    }


    public void update_speed(bool activate)
    {
        if (activate) doganimation.Play();
        else doganimation.Stop();
    }



    /// <summary>
    /// Casts from one unit above dog_raycast straight down, up to 100 units, on the onlyRaycast
    /// layers. posY changes only when the hit lies more than 0.15 below the ray origin.
    /// </summary>
    void rayYaxis()
    {
        Ray down = new Ray(dog_raycast.position + Vector3.up, -Vector3.up);
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(down, out hit, 100.0f, onlyRaycast))
        {
            Debug.DrawLine(down.origin, hit.point, Color.red);
            if (hit.distance > 0.15f)
            {
                posY = hit.point.y;
            }
        }
    }


	public void activatedog()
	{
        doganimation.Play("bite");
        Invoke("deactivatedog", DeadHunter.action_dog_time);
        targetspeed = 0f;
        actualspeed = 0f;
	}

    private void deactivatedog()
    {
        dogcollider.enabled = false;
        irse = true;
        waypoints_intermedios.Clear();
        isActive = false;
        doganimation.Play("idle");
        doganimation.animation.GetClip("idle").wrapMode = WrapMode.Once;
        Invoke("delete_dog2", 3f);
        targetspeed = 0f;
        actualspeed = 0f;
    }


    void delete_dog()
    {
        isActive = false;
        targetspeed = 0f;
        actualspeed = 0f;
        Invoke("delete_dog2", 3f);
    }

    void delete_dog2()
    {
        if (gameObject)
        {
            gameObject.SetActive(false);
        }
    }


}
