using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns target prefabs at fixed spawn points or along computed paths; several methods keep
/// counters so repeated calls cycle through patterns.
/// </summary>
class AudioBasedSpawner2 : MonoBehaviour
{
    public GameObject objectPrefab;
    public GameObject objectPrefab_hover;
    public GameObject objectPrefab_swipeRight;
    public GameObject objectPrefab_press10;
    public GameObject objectPrefab_triger_tut;
    public GameObject objectPrefab_hover_tut;
    public GameObject objectPrefab_press10_tut;
    public GameObject objectPrefab_press10small;
    public GameObject objectPrefab_button_two; // Prefab for the ButtonTwo method

    public Transform parent; // Parent object where spawned objects will be grouped
    public Transform[] spawnPoints; // Array of spawn points for the outer squares
    public Transform[] spawnPoints_center; // Array of spawn points for the center square
    public Transform[] spawnPoints_center_center; // Array of spawn points for the center center square
    public Transform[] spawPoints_zigzag; // Array of spawn points for the zigzag
    public Transform[] spawnPoints_spiral; // Array of spawn points for the spiral

    /// <summary>
    /// SidesPress resets this to zero once it reaches spawnPoints.Length.
    /// </summary>
    private int spawnedObjects = 0; // Counter for objects spawned
    /// <summary>
    /// Shared by HoverSideCenter and PressSideCenter, so calling either advances the pair the other
    /// will use next.
    /// </summary>
    private int pressSideCenterCallCount = 0; // Counter for calls to pressSideCenter
    /// <summary>
    /// Combo1 and Combo3 share this counter, so interleaving them skips steps in each cycle.
    /// </summary>
    private int combo1CallCount = 0; // Counter for calls to Combo1 and Combo3
    private int combo2CallCount = 0; // Counter for calls to Combo2
    private int combo4CallCount = 0; // Counter for calls to Combo4
    /// <summary>
    /// Only ButtonTwo reads this; it stays in 0..2.
    /// </summary>
    private int spawnIndex = 0; // Tracks which spawn point is used next
    private int currentSpawnIndex_center = 0; // Index counter for sequential hover
    /// <summary>
    /// Rebuilt whenever its length stops matching spawnPoints_center, which drops the earlier
    /// counts.
    /// </summary>
    private int[] spawnCounts_center; // Tracks the number of spawns for each spawn point

    private void Start()
    {
    }


    public void Hover1Line(int line)
    {
        StartCoroutine(Hover1lineCoroutine(line));
    }

    /// <summary>
    /// Ten targets 0.3 units apart along world +X from the chosen point, for example the last at
    /// +2.7, one every 0.1 s.
    /// </summary>
    IEnumerator Hover1lineCoroutine(int line)
    {

        for (int i = 0; i < 10; i++) // Spawn 10 copies
        {
            // line must be a valid index into spawnPoints.
            Transform spawnPointTransform = spawnPoints[line];

            Vector3 offset = new Vector3(0.3f*i, 0f, 0f);
            Vector3 spawnPosition = spawnPointTransform.position+offset; // Use the spawn point's position       
            
            GameObject spawnedObject = Instantiate(objectPrefab_hover, spawnPosition, spawnPointTransform.rotation);
            spawnedObject.SetActive(true); // Ensure the prefab is active

            Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
            // SetParent with true keeps the world position; restoring localScale afterwards undoes
            // the scale change that parenting under a scaled parent would cause.
            spawnedObject.transform.SetParent(parent,true); // Keep the original scale          
            spawnedObject.transform.localScale = originalScale; // Restore the original scale


            yield return new WaitForSeconds(0.1f); // Wait for 0.1 seconds between spawns
        }  
    }

    public void HoverLinedown(int line)
    {
        StartCoroutine(HoverLinedownCoroutine(line));
    }

    /// <summary>
    /// Four targets stepping down 0.3 units each, from the spawn point to 0.9 below it, 0.2 s
    /// apart.
    /// </summary>
    IEnumerator HoverLinedownCoroutine(int line)
    {

        for (int i = 0; i < 4; i++) // Spawn 4 copies
        {
            Transform spawnPointTransform = spawnPoints[line];

            Vector3 offset = new Vector3(0f, -0.3f*i, 0f);
            Vector3 spawnPosition = spawnPointTransform.position+offset; // Use the spawn point's position       
            
            GameObject spawnedObject = Instantiate(objectPrefab_hover, spawnPosition, spawnPointTransform.rotation);
            spawnedObject.SetActive(true); // Ensure the prefab is active

            Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
            spawnedObject.transform.SetParent(parent,true); // Keep the original scale          
            spawnedObject.transform.localScale = originalScale; // Restore the original scale


            yield return new WaitForSeconds(0.2f); // Wait for 0.2 seconds between spawns
        }  
    }


    /// <summary>
    /// Picks a point inside a box centred on this object and sized by its localScale, for example
    /// scale 2 gives a range of ±1 on that axis.
    /// </summary>
    public void RandomHover()
    {
        Vector3 randomSpawnPosition = new Vector3(
            Random.Range(transform.position.x - (transform.localScale.x / 2), 
                        transform.position.x + (transform.localScale.x / 2)),
            Random.Range(transform.position.y - (transform.localScale.y / 2), 
                        transform.position.y + (transform.localScale.y / 2)),
            Random.Range(transform.position.z - (transform.localScale.z / 2), 
                        transform.position.z + (transform.localScale.z / 2))
        );

        // Identity rotation is used because the random point has no spawn-point Transform to copy
        // a rotation from.
        GameObject spawnedObject = Instantiate(objectPrefab_hover, randomSpawnPosition, Quaternion.identity); // Default rotation for the collider-centered spawn
        spawnedObject.SetActive(true); // Ensure the prefab is active

        Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
        spawnedObject.transform.SetParent(parent, true); // Keep the original scale
        spawnedObject.transform.localScale = originalScale; // Restore the original scale
    }


    public void DiagonalAC1Hover()
    {
        StartCoroutine(DiagonalAC1HoverCoroutine());
    }

    /// <summary>
    /// Six targets from spawnPoints[0] heading right and down; the sixth sits at +3.0 X and -0.75
    /// Y.
    /// </summary>
    IEnumerator DiagonalAC1HoverCoroutine()
    {

        for (int i = 0; i < 6; i++) // Spawn 6 copies
        {
            Transform spawnPointTransform = spawnPoints[0];

            Vector3 offset = new Vector3(0.6f*i, -0.15f*i, 0f);
            Vector3 spawnPosition = spawnPointTransform.position+offset; // Use the spawn point's position       
            
            GameObject spawnedObject = Instantiate(objectPrefab_hover, spawnPosition, spawnPointTransform.rotation);
            spawnedObject.SetActive(true); // Ensure the prefab is active

            Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
            spawnedObject.transform.SetParent(parent,true); // Keep the original scale          
            spawnedObject.transform.localScale = originalScale; // Restore the original scale


            yield return new WaitForSeconds(0.2f); // Wait for 0.2 seconds between spawns
        }  
    }

    public void DiagonalA1CHover()
    {
        StartCoroutine(DiagonalA1CHoverCoroutine());
    }

    /// <summary>
    /// Mirror of the AC1 diagonal: starts at spawnPoints[3] and steps left 0.6 and down 0.15 each
    /// time.
    /// </summary>
    IEnumerator DiagonalA1CHoverCoroutine()
    {

        for (int i = 0; i < 6; i++) // Spawn 6 copies
        {
            Transform spawnPointTransform = spawnPoints[3];

            Vector3 offset = new Vector3(-0.6f*i, -0.15f*i, 0f);
            Vector3 spawnPosition = spawnPointTransform.position+offset; // Use the spawn point's position       
            
            GameObject spawnedObject = Instantiate(objectPrefab_hover, spawnPosition, spawnPointTransform.rotation);
            spawnedObject.SetActive(true); // Ensure the prefab is active

            Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
            spawnedObject.transform.SetParent(parent,true); // Keep the original scale          
            spawnedObject.transform.localScale = originalScale; // Restore the original scale


            yield return new WaitForSeconds(0.2f); // Wait for 0.2 seconds between spawns
        }  
    }

    public void DiagonalXHover()
    {
        StartCoroutine(DiagonalXHoverCoroutine());
    }

    /// <summary>
    /// Starts the two diagonals 0.2 s apart so they cross as an X; each then runs its own
    /// coroutine.
    /// </summary>
    IEnumerator DiagonalXHoverCoroutine()
    {
        DiagonalA1CHover();
        yield return new WaitForSeconds(0.2f); // Wait for 0.2 seconds before the second diagonal
        DiagonalAC1Hover();

    }

    /// <summary>
    /// Checks objectPrefab but spawns objectPrefab_hover, so a missing hover prefab is not caught
    /// by this guard.
    /// </summary>
    public void HoverSideCenter()
    {
        if (objectPrefab == null || spawnPoints.Length < 6 || spawnPoints_center_center.Length < 3)
        {
            Debug.LogWarning("Prefab or spawn points are not properly assigned!");
            return;
        }

        // Cycles through outer pair 0/3, outer pair 2/5, then centre-centre 0/2.
        int index = pressSideCenterCallCount % 3;

        Transform spawnPointTransform1, spawnPointTransform2;

        if (index == 0)
        {
            spawnPointTransform1 = spawnPoints[0];
            spawnPointTransform2 = spawnPoints[3];
        }
        else if (index == 1)
        {
            spawnPointTransform1 = spawnPoints[2];
            spawnPointTransform2 = spawnPoints[5];
        }
        else
        {
            spawnPointTransform1 = spawnPoints_center_center[0];
            spawnPointTransform2 = spawnPoints_center_center[2];
        }

        GameObject spawnedObject1 = Instantiate(objectPrefab_hover, spawnPointTransform1.position, spawnPointTransform1.rotation);
        spawnedObject1.SetActive(true);
        Vector3 originalScale1 = spawnedObject1.transform.localScale;
        // SetParent without the flag also keeps the world position, since worldPositionStays
        // defaults to true.
        spawnedObject1.transform.SetParent(parent);
        spawnedObject1.transform.localScale = originalScale1;

        GameObject spawnedObject2 = Instantiate(objectPrefab_hover, spawnPointTransform2.position, spawnPointTransform2.rotation);
        spawnedObject2.SetActive(true);
        Vector3 originalScale2 = spawnedObject2.transform.localScale;
        spawnedObject2.transform.SetParent(parent);
        spawnedObject2.transform.localScale = originalScale2;

        pressSideCenterCallCount++;
    }


    public void HoverSpiralForward()
    {
        StartCoroutine(HoverSpiralCoroutine());
    }

    public void HoverSpiralReverse()
    {
        StartCoroutine(HoverSpiralReverseCoroutine());
    }

    /// <summary>
    /// Walks the spiral points in array order; an empty array spawns nothing.
    /// </summary>
    IEnumerator HoverSpiralCoroutine()
    {
        for (int i = 0; i < spawnPoints_spiral.Length; i++)
        {
            Transform spawnPointTransform = spawnPoints_spiral[i];
            Vector3 spawnPosition = spawnPointTransform.position;

            GameObject spawnedObject = Instantiate(objectPrefab_hover, spawnPosition, spawnPointTransform.rotation);
            spawnedObject.SetActive(true);

            Vector3 originalScale = spawnedObject.transform.localScale;
            spawnedObject.transform.SetParent(parent, true);
            spawnedObject.transform.localScale = originalScale;

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Same points as the forward spiral, walked from the last index down to 0.
    /// </summary>
    IEnumerator HoverSpiralReverseCoroutine()
    {
        for (int i = spawnPoints_spiral.Length - 1; i >= 0; i--)
        {
            Transform spawnPointTransform = spawnPoints_spiral[i];
            Vector3 spawnPosition = spawnPointTransform.position;

            GameObject spawnedObject = Instantiate(objectPrefab_hover, spawnPosition, spawnPointTransform.rotation);
            spawnedObject.SetActive(true);

            Vector3 originalScale = spawnedObject.transform.localScale;
            spawnedObject.transform.SetParent(parent, true);
            spawnedObject.transform.localScale = originalScale;

            yield return new WaitForSeconds(0.1f);
        }
    }
   public void HalfVDownPointA()
    {
        StartCoroutine(HalfVDownPointACoroutine());
    }

    IEnumerator HalfVDownPointACoroutine()
    {
        Transform pointA = spawnPoints[0];
        Transform pointB = spawnPoints_center[4];
        int objectCount = 4; // Number of objects to spawn

        for (int i = 0; i < objectCount; i++)
        {
            // Spreads the points evenly from A to B including both ends; with 4 objects t is 0,
            // 1/3, 2/3 and 1.
            float t = i / (float)(objectCount - 1); // Normalize t between 0 and 1
            Vector3 spawnPosition = Vector3.Lerp(pointA.position, pointB.position, t);

            // Every target along the line takes pointA's rotation, not an interpolated one.
            GameObject spawnedObject = Instantiate(objectPrefab_hover, spawnPosition, pointA.rotation);
            spawnedObject.SetActive(true);


            Vector3 originalScale = spawnedObject.transform.localScale;
            spawnedObject.transform.SetParent(parent, true);
            spawnedObject.transform.localScale = originalScale;

            yield return new WaitForSeconds(0.2f); // Optional delay between spawns
        }
    }

       public void HalfVDownPointA1()
    {
        StartCoroutine(HalfVDownPointA1Coroutine());
    }

    IEnumerator HalfVDownPointA1Coroutine()
    {
        Transform pointA = spawnPoints[3];
        Transform pointB = spawnPoints_center[4];
        int objectCount = 4; // Number of objects to spawn

        for (int i = 0; i < objectCount; i++)
        {
            float t = i / (float)(objectCount - 1); // Normalize t between 0 and 1
            Vector3 spawnPosition = Vector3.Lerp(pointA.position, pointB.position, t);

            GameObject spawnedObject = Instantiate(objectPrefab_hover, spawnPosition, pointA.rotation);
            spawnedObject.SetActive(true);


            Vector3 originalScale = spawnedObject.transform.localScale;
            spawnedObject.transform.SetParent(parent, true);
            spawnedObject.transform.localScale = originalScale;

            yield return new WaitForSeconds(0.2f); // Optional delay between spawns
        }
    }

   public void LinePointB1()
    {
        StartCoroutine(LineB1Coroutine());
    }

    IEnumerator LineB1Coroutine()
    {
        // Six evenly spaced targets from spawnPoints[4] to spawnPoints[1], t stepping by 0.2.
        Transform pointA = spawnPoints[4];
        Transform pointB = spawnPoints[1];
        int objectCount = 6; // Number of objects to spawn

        for (int i = 0; i < objectCount; i++)
        {
            float t = i / (float)(objectCount - 1); // Normalize t between 0 and 1
            Vector3 spawnPosition = Vector3.Lerp(pointA.position, pointB.position, t);

            GameObject spawnedObject = Instantiate(objectPrefab_hover, spawnPosition, pointA.rotation);
            spawnedObject.SetActive(true);


            Vector3 originalScale = spawnedObject.transform.localScale;
            spawnedObject.transform.SetParent(parent, true);
            spawnedObject.transform.localScale = originalScale;

            yield return new WaitForSeconds(0.2f); // Optional delay between spawns
        }
    }

    /// <summary>
    /// Spawns one press target per call, moving through the outer spawn points in order and
    /// wrapping around.
    /// </summary>
    public void SidesPress()
    {
        if (objectPrefab == null || spawnPoints.Length == 0)
        {
            Debug.LogWarning("Prefab or spawn points are not assigned!");
            return;
        }

        // Check if the counter has reached or exceeded all spawn points
        if (spawnedObjects >= spawnPoints.Length)
        {
            spawnedObjects = 0; // Reset the counter
        }

        // Spawn the object at the current spawn point
        int spawnIndex = spawnedObjects % spawnPoints.Length; // Ensure the spawn point index wraps around
        Transform spawnPointTransform = spawnPoints[spawnIndex];

        GameObject spawnedObject = Instantiate(objectPrefab, spawnPointTransform.position, spawnPointTransform.rotation);
        spawnedObject.SetActive(true); // Ensure the prefab is active

        Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
        spawnedObject.transform.SetParent(parent); // Keep the original scale
        spawnedObject.transform.localScale = originalScale; // Restore the original scale

        spawnedObjects++; // Increment the counter
    }

    /// <summary>
    /// Spawns at the next centre point in order, wrapping to the first one after the last.
    /// </summary>
    public void Spawn_trigger_center()
    {
        // Ensure the spawn points for the center square are assigned
        if (spawnPoints_center == null || spawnPoints_center.Length == 0)
        {
            Debug.LogWarning("No spawn points assigned for center!");
            return;
        }

        // Check if the current spawn index has reached the end of the array
        if (currentSpawnIndex_center >= spawnPoints_center.Length)
        {
            currentSpawnIndex_center = 0; // Reset to the start
        }

        // Get the current spawn point
        Transform spawnPoint = spawnPoints_center[currentSpawnIndex_center];

        // Spawn the object at the current spawn point
        GameObject spawnedObject = Instantiate(objectPrefab, spawnPoint.position, spawnPoint.rotation);
        spawnedObject.SetActive(true); // Ensure the spawned object is active

        Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
        spawnedObject.transform.SetParent(parent, true); // Keep the original scale          
        spawnedObject.transform.localScale = originalScale; // Restore the original scale

        // Increment spawn count for the current index
        if (spawnCounts_center == null || spawnCounts_center.Length != spawnPoints_center.Length)
        {
            // Allocated on first use or when the array length changes, so the counts always match
            // the points.
            spawnCounts_center = new int[spawnPoints_center.Length];
        }
        spawnCounts_center[currentSpawnIndex_center]++;

        // Move to the next spawn point
        currentSpawnIndex_center++;
    }

    public void Center_center_press()
    {

        // Needs at least three points because indices 0 and 2 are used.
        if (objectPrefab == null || spawnPoints_center_center.Length < 3)
        {
            Debug.LogWarning("Prefab or spawn points are not correctly assigned!");
            return;
        }

        // Spawn on the first spawn point
        GameObject spawnedObject1 = Instantiate(objectPrefab, spawnPoints_center_center[0].position, spawnPoints_center_center[0].rotation);
        spawnedObject1.SetActive(true);
        Vector3 originalScale = spawnedObject1.transform.localScale;
        spawnedObject1.transform.SetParent(parent);
        spawnedObject1.transform.localScale = originalScale;

        // Spawn on the second spawn point
        GameObject spawnedObject2 = Instantiate(objectPrefab, spawnPoints_center_center[2].position, spawnPoints_center_center[2].rotation);
        spawnedObject2.SetActive(true);
        Vector3 originalScale2 = spawnedObject2.transform.localScale;
        spawnedObject2.transform.SetParent(parent);
        spawnedObject2.transform.localScale = originalScale2;
    }


    /// <summary>
    /// Pools every spawn point and spawns the press target at one picked uniformly at random.
    /// </summary>
    public void RandomPress()
    {
        // Combine all spawn points
        List<Transform> allSpawnPoints = new List<Transform>();
        if (spawnPoints != null && spawnPoints.Length > 0)
        {
            allSpawnPoints.AddRange(spawnPoints);
        }
        if (spawnPoints_center != null && spawnPoints_center.Length > 0)
        {
            allSpawnPoints.AddRange(spawnPoints_center);
        }
        if (spawnPoints_center_center != null && spawnPoints_center_center.Length > 0)
        {
            allSpawnPoints.AddRange(spawnPoints_center_center);
        }
        // Unlike the arrays above, this one is not checked, so a null zigzag array throws here.
        allSpawnPoints.AddRange(spawPoints_zigzag);

        if (allSpawnPoints.Count > 0)
        {
            // Randomly select a spawn point
            int randomIndex = Random.Range(0, allSpawnPoints.Count);
            Transform selectedSpawnPoint = allSpawnPoints[randomIndex];

            // Spawn the object
            GameObject spawnedObject = Instantiate(objectPrefab, selectedSpawnPoint.position, selectedSpawnPoint.rotation);
            spawnedObject.SetActive(true); // Ensure the spawned object is active

            Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
            spawnedObject.transform.SetParent(parent, true); // Keep the original scale          
            spawnedObject.transform.localScale = originalScale; // Restore the original scale
        }
    }

    public void RandomPressCenter()
    {
        Vector3 randomSpawnPosition = new Vector3(
            Random.Range(transform.position.x - (transform.localScale.x / 2), 
                        transform.position.x + (transform.localScale.x / 2)),
            Random.Range(transform.position.y - (transform.localScale.y / 2), 
                        transform.position.y + (transform.localScale.y / 2)),
            Random.Range(transform.position.z - (transform.localScale.z / 2), 
                        transform.position.z + (transform.localScale.z / 2))
        );

        GameObject spawnedObject = Instantiate(objectPrefab, randomSpawnPosition, Quaternion.identity); // Default rotation for the collider-centered spawn
        spawnedObject.SetActive(true); // Ensure the prefab is active

        Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
        spawnedObject.transform.SetParent(parent, true); // Keep the original scale
        spawnedObject.transform.localScale = originalScale; // Restore the original scale
    }

    public void PressSideCenter()
    {
        if (objectPrefab == null || spawnPoints.Length < 6 || spawnPoints_center_center.Length < 3)
        {
            Debug.LogWarning("Prefab or spawn points are not properly assigned!");
            return;
        }

        int index = pressSideCenterCallCount % 3;

        Transform spawnPointTransform1, spawnPointTransform2;

        if (index == 0)
        {
            spawnPointTransform1 = spawnPoints[0];
            spawnPointTransform2 = spawnPoints[3];
        }
        else if (index == 1)
        {
            spawnPointTransform1 = spawnPoints[2];
            spawnPointTransform2 = spawnPoints[5];
        }
        else
        {
            spawnPointTransform1 = spawnPoints_center_center[0];
            spawnPointTransform2 = spawnPoints_center_center[2];
        }

        GameObject spawnedObject1 = Instantiate(objectPrefab, spawnPointTransform1.position, spawnPointTransform1.rotation);
        spawnedObject1.SetActive(true);
        Vector3 originalScale1 = spawnedObject1.transform.localScale;
        spawnedObject1.transform.SetParent(parent);
        spawnedObject1.transform.localScale = originalScale1;

        GameObject spawnedObject2 = Instantiate(objectPrefab, spawnPointTransform2.position, spawnPointTransform2.rotation);
        spawnedObject2.SetActive(true);
        Vector3 originalScale2 = spawnedObject2.transform.localScale;
        spawnedObject2.transform.SetParent(parent);
        spawnedObject2.transform.localScale = originalScale2;

        pressSideCenterCallCount++;
    }


    /// <summary>
    /// Spawns the press10 prefab on the middle centre-centre point; the added offset is zero.
    /// </summary>
    public void Press20()
    {
        Transform spawnPointTransform = spawnPoints_center_center[1];

        Vector3 spawnPosition = spawnPointTransform.position+new Vector3(0, 0f, 0f);       
        
        GameObject spawnedObject = Instantiate(objectPrefab_press10, spawnPosition, spawnPointTransform.rotation);
        spawnedObject.SetActive(true); // Ensure the prefab is active
        
        Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
        spawnedObject.transform.SetParent(parent,true); // Keep the original scale          
        spawnedObject.transform.localScale = originalScale; // Restore the original scale
    }

    public void Press20Tutorial()
    {
        Transform spawnPointTransform = spawnPoints_center_center[1];

        Vector3 spawnPosition = spawnPointTransform.position+new Vector3(0, 0f, 0f);       
        
        GameObject spawnedObject = Instantiate(objectPrefab_press10_tut, spawnPosition, spawnPointTransform.rotation);
        spawnedObject.SetActive(true); // Ensure the prefab is active
        
        Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
        spawnedObject.transform.SetParent(parent,true); // Keep the original scale          
        spawnedObject.transform.localScale = originalScale; // Restore the original scale
    }

    public void Press10small()
    {
        StartCoroutine(Press10smallCoroutine());
    }

    /// <summary>
    /// Waits 0.9 s, then spawns small press targets on both outer centre-centre points at once.
    /// </summary>
    IEnumerator Press10smallCoroutine()
    {
        yield return new WaitForSeconds(0.9f);

        GameObject spawnedObject1 = Instantiate(objectPrefab_press10small, spawnPoints_center_center[0].position, spawnPoints_center_center[0].rotation);
        spawnedObject1.SetActive(true);
        Vector3 originalScale1 = spawnedObject1.transform.localScale;
        spawnedObject1.transform.SetParent(parent,true);
        spawnedObject1.transform.localScale = originalScale1;

        GameObject spawnedObject2 = Instantiate(objectPrefab_press10small, spawnPoints_center_center[2].position, spawnPoints_center_center[2].rotation);
        spawnedObject2.SetActive(true);
        Vector3 originalScale2 = spawnedObject2.transform.localScale;
        spawnedObject2.transform.SetParent(parent,true);
        spawnedObject2.transform.localScale = originalScale2;
    }

    /// <summary>
    /// Each call spawns at the next of three fixed points, so three calls cover all of them.
    /// </summary>
    public void ButtonTwo()
    {
        // Array of spawn points to cycle through
        Transform[] points = {
            spawnPoints_center[0], // Point 1-1
            spawnPoints_center_center[0], // Point 2
            spawnPoints_center[3] // Point 1-3
        };

        // Spawn the object at the calculated point
        Transform spawnPointTransform = points[spawnIndex];
        GameObject spawnedObject = Instantiate(objectPrefab_button_two, spawnPointTransform.position, spawnPointTransform.rotation);
        spawnedObject.SetActive(true);

        // Preserve original scale
        Vector3 originalScale = spawnedObject.transform.localScale;
        spawnedObject.transform.SetParent(parent,true);
        spawnedObject.transform.localScale = originalScale;

        // Update spawn index for the next call
        spawnIndex = (spawnIndex + 1) % points.Length; // Cycle through 0, 1, 2
    }

    public void StartTutorialSpawning()
    {
        StartCoroutine(SpawnTutorial());
    }

    IEnumerator SpawnTutorial()
    {
        int[] spawnPointIndices = { 0, 1, 2 }; // Specify the array positions to spawn on

        for (int i = 0; i < spawnPointIndices.Length; i++)
        {
            int currentIndex = spawnPointIndices[i];

            // Indices past the end of spawnPoints are logged and skipped without the 1 s wait.
            if (currentIndex < spawnPoints.Length) // Ensure the index is valid
            {
                Transform spawnPointTransform = spawnPoints[currentIndex];
                GameObject spawnedObject = Instantiate(objectPrefab_triger_tut, spawnPointTransform.position, spawnPointTransform.rotation);
                spawnedObject.SetActive(true);

                Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
                spawnedObject.transform.SetParent(parent, true); // Keep the original scale          
                spawnedObject.transform.localScale = originalScale; // Restore the original scale

                yield return new WaitForSeconds(1f); // Wait for 1 second between spawns
            }
            else
            {
                Debug.LogWarning($"Spawn index out of range: {currentIndex}");
            }
        }
    }

    public void StartTutorialHover()
    {
        StartCoroutine(SpawnHoverTutorial());
    }

    /// <summary>
    /// Same row as Hover1Line(1), except the sixth target (i == 5) uses the tutorial hover prefab.
    /// </summary>
    IEnumerator SpawnHoverTutorial()
    {


        for (int i = 0; i < 10; i++) // Spawn 10 copies
        {
            Transform spawnPointTransform = spawnPoints[1];

            Vector3 offset = new Vector3(0.3f*i, 0f, 0f);
            Vector3 spawnPosition = spawnPointTransform.position+offset; // Use the spawn point's position                         
            
            GameObject spawnedObject = Instantiate((i==5) ? objectPrefab_hover_tut : objectPrefab_hover, spawnPosition, spawnPointTransform.rotation);
            spawnedObject.SetActive(true); // Ensure the prefab is active

            Vector3 originalScale = spawnedObject.transform.localScale; // Store the original scale
            spawnedObject.transform.SetParent(parent,true); // Keep the original scale          
            spawnedObject.transform.localScale = originalScale; // Restore the original scale


            yield return new WaitForSeconds(0.1f); // Wait for 0.1 seconds between spawns
        }  
    }

    public void Zigzag()
    {
        StartCoroutine(ZigzagCoroutine());
    }

    /// <summary>
    /// Places one press target at centre-centre 0 using spawnPoints[0]'s rotation, then hover
    /// targets along the zigzag 0.2 s apart.
    /// </summary>
    IEnumerator ZigzagCoroutine()
    {

        // Spawn on the first spawn point
        GameObject spawnedObject1 = Instantiate(objectPrefab, spawnPoints_center_center[0].position, spawnPoints[0].rotation);
        spawnedObject1.SetActive(true);
        Vector3 originalScale1 = spawnedObject1.transform.localScale;
        spawnedObject1.transform.SetParent(parent);
        spawnedObject1.transform.localScale = originalScale1;

        for (int i = 0; i < spawPoints_zigzag.Length; i++)
        {
            Transform spawnPointTransform = spawPoints_zigzag[i];

            GameObject spawnedObject = Instantiate(objectPrefab_hover, spawnPointTransform.position, spawnPointTransform.rotation);
            spawnedObject.SetActive(true);

            Vector3 originalScale = spawnedObject.transform.localScale;
            spawnedObject.transform.SetParent(parent, true);
            spawnedObject.transform.localScale = originalScale;

            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Three-step cycle: centre points 0 and 2, then 3 and 5, then two descending hover columns.
    /// </summary>
    public void Combo1()
    {
        // Determine the current call based on the counter
        int currentCall = combo1CallCount % 3;

        if (currentCall == 0)
        {
            Transform[] points = {
                spawnPoints_center[0],
                spawnPoints_center[2]
            };

            GameObject spawnedObject1 = Instantiate(objectPrefab, points[0].position, points[0].rotation);
            spawnedObject1.SetActive(true);
            Vector3 originalScale1 = spawnedObject1.transform.localScale;
            spawnedObject1.transform.SetParent(parent);
            spawnedObject1.transform.localScale = originalScale1;

            GameObject spawnedObject2 = Instantiate(objectPrefab, points[1].position, points[1].rotation);
            spawnedObject2.SetActive(true);
            Vector3 originalScale2 = spawnedObject2.transform.localScale;
            spawnedObject2.transform.SetParent(parent);
            spawnedObject2.transform.localScale = originalScale2;
        }
        else if (currentCall == 1)
        {
            Transform[] points = {
                spawnPoints_center[3],
                spawnPoints_center[5]
            };


            GameObject spawnedObject1 = Instantiate(objectPrefab, points[0].position, points[0].rotation);
            spawnedObject1.SetActive(true);
            Vector3 originalScale1 = spawnedObject1.transform.localScale;
            spawnedObject1.transform.SetParent(parent);
            spawnedObject1.transform.localScale = originalScale1;

            GameObject spawnedObject2 = Instantiate(objectPrefab, points[1].position, points[1].rotation);
            spawnedObject2.SetActive(true);
            Vector3 originalScale2 = spawnedObject2.transform.localScale;
            spawnedObject2.transform.SetParent(parent);
            spawnedObject2.transform.localScale = originalScale2;

        }
        else
        {
            // Both columns are started here and run at the same time.
            HoverLinedown(0);
            HoverLinedown(3);
        }

        // Increment the call counter
        combo1CallCount++;
    }

        /// <summary>
        /// Four-step cycle: rows 0 and 2, row 1, the AC1 diagonal, then the A1C diagonal.
        /// </summary>
        public void Combo2()
    {
        // Determine the current call based on the counter
        int currentCall = combo2CallCount % 4;

        if (currentCall == 0)
        {
            Hover1Line(0);
            Hover1Line(2);
        }
        else if (currentCall == 1)
        {
            Hover1Line(1);

        }
        else if (currentCall == 2)
        {
            DiagonalAC1Hover();
        }
         else
        {
            DiagonalA1CHover();
        }

        // Increment the call counter
        combo2CallCount++;
    }

    /// <summary>
    /// Three-step cycle: centre points 0 and 2, the B1 line, then centre points 3 and 5.
    /// </summary>
    public void Combo3()
    {
        // Determine the current call based on the counter
        int currentCall = combo1CallCount % 3;

        if (currentCall == 0)
        {
            Transform[] points = {
                spawnPoints_center[0],
                spawnPoints_center[2]
            };

            GameObject spawnedObject1 = Instantiate(objectPrefab, points[0].position, points[0].rotation);
            spawnedObject1.SetActive(true);
            Vector3 originalScale1 = spawnedObject1.transform.localScale;
            spawnedObject1.transform.SetParent(parent);
            spawnedObject1.transform.localScale = originalScale1;

            GameObject spawnedObject2 = Instantiate(objectPrefab, points[1].position, points[1].rotation);
            spawnedObject2.SetActive(true);
            Vector3 originalScale2 = spawnedObject2.transform.localScale;
            spawnedObject2.transform.SetParent(parent);
            spawnedObject2.transform.localScale = originalScale2;
        }
        else if (currentCall == 1)
        {
            LinePointB1();

        }
        else
        {
            Transform[] points = {
                spawnPoints_center[3],
                spawnPoints_center[5]
            };


            GameObject spawnedObject1 = Instantiate(objectPrefab, points[0].position, points[0].rotation);
            spawnedObject1.SetActive(true);
            Vector3 originalScale1 = spawnedObject1.transform.localScale;
            spawnedObject1.transform.SetParent(parent);
            spawnedObject1.transform.localScale = originalScale1;

            GameObject spawnedObject2 = Instantiate(objectPrefab, points[1].position, points[1].rotation);
            spawnedObject2.SetActive(true);
            Vector3 originalScale2 = spawnedObject2.transform.localScale;
            spawnedObject2.transform.SetParent(parent);
            spawnedObject2.transform.localScale = originalScale2;

        }

        // Increment the call counter
        combo1CallCount++;
    }

    /// <summary>
    /// Alternates between the two half-V lines, started together, and the delayed small presses.
    /// </summary>
    public void Combo4()
    {
        // Determine the current call based on the counter
        int currentCall = combo4CallCount % 2;

        if (currentCall == 0)
        {
            HalfVDownPointA();
            HalfVDownPointA1();
        }
  
        else if (currentCall == 1)
        {
            Press10small();
        }


        // Increment the call counter
        combo4CallCount++;
    }


}
