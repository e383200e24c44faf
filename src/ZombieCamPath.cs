/*
 * Sets up a camera flight at start. It hides two layer templates, places an active clone of them
 * at every zombie and human transform held by the scene's createmutantes, then picks a random
 * zombie and writes camera positions around it into the bezier path's control points. Last, it
 * starts the animator through a delayed Invoke. Start must find createmutantes before
 * create_points reads its lists. A third position is added only when an AutoFireCS is in the
 * scene, and it uses the player spawn at index LoadMission.SpawnPlayerID.
 */
using UnityEngine;
using System.Collections.Generic;


public class ZombieCamPath : MonoBehaviour {

public CameraPathBezierAnimator cameranimator;
public CameraPathBezier camerapath;
public List<Vector3> positions;
public CameraPathBezierControlPoint mysecondcontrolpoint;
public createmutantes mycreatemutantes;
public Transform ZombieCamTransform;
int actual_index;
public GameObject zombie_layer_template;
public GameObject human_layer_template;

	// Use this for initialization
	void Start () {
        zombie_layer_template.SetActive(false);
        human_layer_template.SetActive(false);
        mycreatemutantes = FindObjectOfType<createmutantes>();
        create_points();
    }

	// Update is called once per frame
	void Update () {
	
	}

    void create_points()
    {

        GameObject clon;

        foreach (Transform item in mycreatemutantes.zombiestr)
        {
            clon = Instantiate(zombie_layer_template, item.transform.position, item.transform.rotation) as GameObject;
            // The transform.parent setter keeps the world pose, so after both reassignments the
            // clone sits at the scene root, exactly where its zombie is.
            clon.transform.parent = zombie_layer_template.transform.parent;
            clon.SetActive(true);
            clon.transform.parent = null;
        }


        // The int overload of Random.Range excludes its upper bound, and the list needs at least
        // one entry or the indexing throws.
        int actual = Random.Range(0, mycreatemutantes.zombiesPersonControl.Count);
        PersonControl2 mypersoncontrol;
        mypersoncontrol = mycreatemutantes.zombiesPersonControl[actual];

        // A null or destroyed entry ends setup here, before the path is changed or the animator is
        // started.
        if (!mypersoncontrol)
        {
            return;
        }

        positions = new List<Vector3>();

        // Offsets are in world axes: 2 up and 5 along z for the first point, then 10 along x and
        // 10 up for the second.
        Vector3 firstposition = mypersoncontrol.gameObject.transform.position + new Vector3(0f,2f,5f);
        positions.Add(firstposition);

        Vector3 secondposition = mypersoncontrol.gameObject.transform.position + new Vector3(10f, 10f, 0f);
        positions.Add(secondposition);

        AutoFireCS myzombie;
        myzombie = FindObjectOfType<AutoFireCS>();
        if (myzombie)
        {

            GameObject spawns = GameObject.Find("SpawnsPlayer");
            // Slots stay null for children without SpawnPlayerValues, and SpawnPlayerID must be a
            // valid child index.
            SpawnPlayerValues[] allspawns = new SpawnPlayerValues[spawns.transform.childCount];
            int i = 0;
            foreach (Transform item in spawns.transform)
            {
                allspawns[i] = item.GetComponent<SpawnPlayerValues>();
                i++;
            }

            Vector3 positionPlayer = allspawns[LoadMission.SpawnPlayerID].transform.position;

            // Takes the point 85% of the way from the zombie to the spawn, then fixes its height
            // at 5. For example, a zombie at (0,0,0) and a spawn at (0,0,20) give (0,5,17).
            Vector3 position_human_cam_3 = mypersoncontrol.gameObject.transform.position + (positionPlayer - mypersoncontrol.gameObject.transform.position) * 0.85f;
            position_human_cam_3 = new Vector3(position_human_cam_3.x, 5, position_human_cam_3.z);
            positions.Add(position_human_cam_3);
        }

        ZombieCamTransform.position = mypersoncontrol.gameObject.transform.position;
        camerapath.target = mypersoncontrol.gameObject.transform;


        bool hashuman = false;
        foreach (Transform item in mycreatemutantes.humanstr)
        {
            GameObject clon2;
            clon2 = Instantiate(human_layer_template, item.transform.position, item.transform.rotation) as GameObject;
            clon2.transform.parent = human_layer_template.transform.parent;
            clon2.SetActive(true);
            clon2.transform.parent = null;

            float somedistance2 = Vector3.Distance(ZombieCamTransform.position, item.position);
            if (somedistance2 < 2)
            {
                hashuman = true;
            }
        }
        
        bool isTower = true;
            if (positions.Count == 1)
            {
                positions.Add(mypersoncontrol.gameObject.transform.position + new Vector3(0.5f,0.5f,0));
                isTower = false;
            }
        // Each used control point is raised 1 unit. Past the last position, every pass deletes at
        // index positions.Count, so with three positions, passes 3 to 5 each remove index 3.
        for (int i = 0;i <=5; i++)
        {

            if ((i < positions.Count))
            {
                if (i == 1&& !isTower)
                {
                    camerapath.ChangePositionAndRotation(i, positions[i] + new Vector3(0f,1f,0f), mypersoncontrol.gameObject.transform.rotation);
                }
                else
                {
                    camerapath.ChangePosition(i, positions[i] + new Vector3(0f, 1f, 0f));    
                }
                
            }
            else
            {
                camerapath.DeletePoint(positions.Count, true);
            }

        }
        hashuman = false;
                if (hashuman)
                {
                    Invoke("nextPoint", 2f);
                }
                else
                {
                    Invoke("nextPoint",0.5f);
                }
    }

    /// <summary>
    /// Runs only by name through Invoke, so renaming it means updating those strings.
    /// </summary>
    void nextPoint()
    {
        cameranimator.Play();
    }

}
