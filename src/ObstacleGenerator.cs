/*
 * Spawns random obstacles one after another ahead of generationPoint. Whenever this generator's x
 * falls behind that point, it picks a prefab, steps forward by a random gap plus half the prefab's
 * width, places an instance there, then steps on by the other half. Start caches each prefab's
 * BoxCollider2D width once for these half-steps.
 */
using UnityEngine;

public class ObstacleGenerator : MonoBehaviour
{
    public Transform generationPoint;
    public float minSpacing;
    public float maxSpacing;

    //BackGround Objects
    public GameObject[] obstacles;
    float[] obsWidth;


    int obsToGenerate;
    float spacing;
    // Start is called before the first frame update
    void Start()
    {
        obsWidth = new float[obstacles.Length];
        for (int i = 0; i < obstacles.Length; i++)
        {
            obsWidth[i] = obstacles[i].GetComponent<BoxCollider2D>().size.x;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.x < generationPoint.position.x)
        {
            spacing = Random.Range(minSpacing,maxSpacing);

            //Generation
            obsToGenerate = Random.Range(0, obstacles.Length);
            // For example, from x = 10 with width 4 and spacing 3.4 (rounded to 3), the obstacle
            // is placed at 15 and the generator ends at 17.
            transform.position = new Vector3(transform.position.x + obsWidth[obsToGenerate] / 2 + Mathf.Round(spacing), transform.position.y,
                transform.position.z);
            Instantiate(obstacles[obsToGenerate], transform.position, transform.rotation);
            transform.position = new Vector3(transform.position.x + obsWidth[obsToGenerate] / 2, transform.position.y,
                transform.position.z);
            
        }
    }
}
