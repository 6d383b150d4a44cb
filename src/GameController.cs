/*
 * Sets up the level and watches for its end. Start scatters tree and tear prefabs over the XZ
 * plane away from the origin and fetches two AudioSources from this object. Update quits on Escape
 * and, once no object tagged Enemy remains, stops the first source and plays the second a single
 * time.
 */
using UnityEngine;

/// <summary>
/// Spawn settings for one prefab: how many copies to place and the half-width of the square they go
/// in.
/// </summary>
[System.Serializable]
public class Trees{

    public GameObject tree;
    public int n;
    public int range;

}

[System.Serializable]
public class Tears
{

    public GameObject tear;
    public int n;
    public int range;

}

public class GameController : MonoBehaviour {

    public Trees trees;
    public Tears tears;

    AudioSource[] audioSources;
    AudioSource audioSource0;
    AudioSource audioSource1;
    bool finish;

    void Start()
    {

        SpawnTrees(trees.n);
        SpawnTears(tears.n);

        // Needs at least two AudioSource components here: index 0 plays during the level and index
        // 1 on completion.
        audioSources = GetComponents<AudioSource>();
        audioSource0 = audioSources[0];
        audioSource1 = audioSources[1];
        audioSource0.playOnAwake = true;
        finish = false;

    }

    void Update()
    {

        if (Input.GetKey("escape")) Application.Quit();

        // The finish flag makes the switch happen once; without it the second clip would restart
        // every frame.
        if (GameObject.FindGameObjectsWithTag("Enemy").Length == 0 && !finish)
        {

            audioSource0.Stop();
            audioSource1.Play();
            finish = true;


        }

    }

    void SpawnTrees(int n)
    {

        for (int i = 0; i < n; i++)
        {
            // Random.Range with int bounds returns an int from -range up to range-1, so trees sit
            // on whole-unit points; e.g. range 10 gives -10..9.
            float x = Random.Range(-trees.range, trees.range), z = Random.Range(-trees.range, trees.range);

            // Redraws until the point is at least 2.5 from the origin, keeping the center clear;
            // range must reach past that or this keeps looping.
            while (Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(z, 2)) < 2.5)
            {
                x = Random.Range(-trees.range, trees.range);
                z = Random.Range(-trees.range, trees.range);
            }

            Vector3 position = new Vector3(x, 0, z);
            Quaternion rotation = Quaternion.identity;
            Instantiate(trees.tree, position, rotation);
        }
    }

    void SpawnTears(int n)
    {

        for (int i = 0; i < n; i++)
        {

            // Adding Random.value (0 to 1) moves each tear off the whole-unit grid the trees use.
            float x = Random.Range(-tears.range, tears.range) + Random.value, z = Random.Range(-tears.range, tears.range) + Random.value;

            while (Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(z, 2)) < 2.5)
            {
                x = Random.Range(-tears.range, tears.range) + Random.value;
                z = Random.Range(-tears.range, tears.range) + Random.value;
            }


            Vector3 position = new Vector3(x, 0, z);
            Quaternion rotation = Quaternion.identity;
            Instantiate(tears.tear, position, rotation);

        }
    }

}
