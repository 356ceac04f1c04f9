/*
 * Keeps a population of NPC boats. Start creates trafficDensity boats from the inspector value,
 * then replaces that target with the value passed in through PlayStateGUI. Every 5 s,
 * checkPopulation adds at most one boat while the count is below the target. Agents call
 * InstanceDestroyed when they remove themselves, which lowers the count so a replacement follows.
 */
using System;
using System.Collections;
using UnityEngine;

public class NPCShipController : MonoBehaviour
{
    public int trafficDensity;
    public int shipPrefabCount;

    private int instanceCount;
    private ArrayList mObstacles = new ArrayList();
    void Start()
    {     
        instanceCount = 0;
        // The inspector value is overridden; CreateNPCShip's six cases match a count of 5.
        shipPrefabCount = 5;
        for (int i = 0; i < trafficDensity; i++)
        {
            CreateNPCShip();
        }
        instanceCount = trafficDensity;
        // Read after the first batch, so the initial count follows the inspector value and only
        // later top-ups follow this one.
        trafficDensity = (GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI).passedValues.trafficDensity;
        Debug.Log("traffic in NPC" + trafficDensity);
        InvokeRepeating("checkPopulation", 5, 5);
    }

    private void checkPopulation()
    {
        if (instanceCount < trafficDensity)
        {
            CreateNPCShip();
            instanceCount++;
        }

    }

    public void InstanceDestroyed()
    {
        instanceCount--;
    }

    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public ArrayList getObstacles()
    {
        return mObstacles;
    }

    public void addObstacle(Obstacle pobst)
    {
        mObstacles.Add(pobst);
    }

    private void CreateNPCShip()
    {
        int prefabnr;

        // Rounding value × 5 gives 0 to 5 with half-width buckets at the ends. Cases 0 and 1
        // together give the first prefab about 30 %, cases 2 to 4 about 20 % each, and case 5
        // about 10 %.
        prefabnr = Mathf.RoundToInt(UnityEngine.Random.value * shipPrefabCount);

        string path ="";

        switch (prefabnr)
        {
            case 0:
            case 1:
                path = "Prefabs/Bert450ForPrefab";
                break;
            case 2:
                path = "Prefabs/BMB37Prefab";
                break;
            case 3:
                path = "Prefabs/SeglerKleinPrefab";
                break;
            case 4:
                path = "Prefabs/SeglerGrossPrefab";
                break;
            case 5:
                path = "Prefabs/InnenborderPrefab";
                break;
        }

        // Ships are created at the origin and parented under the object named NPCs.
        GameObject Clone = Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity) as GameObject;
        Clone.transform.parent = GameObject.Find("NPCs").transform;
    }
}
