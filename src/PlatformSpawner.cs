/*
 * Runs an endless track from a fixed ring of platforms, ordered front to back in AllPlatforms.
 * Start records eight lane positions and rotations from the first eight platforms. It then lays
 * out the others ahead of the first, with random lengths and lanes that step one left or right
 * each time. Each frame it checks whether the player has passed the front platform's far edge. On
 * the next frame it moves that platform behind the tail, in a neighbouring lane, pushed aside so
 * that PlatformAI slides it in. RespawnAll reorders the ring around one platform and rebuilds the
 * layout.
 */
using UnityEngine;

public class PlatformSpawner : MonoBehaviour
{
    public GameEventsManager gameEventsManager;
    public PlatformAI[] AllPlatforms;
    /// <summary>
    /// Filled from GameEventsManager in Start.
    /// </summary>
    public static Transform PlayerTransform, PlatformsContainer;
    public static ScoreHandler scoreHandler;

    /// <summary>
    /// A special point appears with chance 1 in (value + 1), so 15 gives 1 in 16.
    /// </summary>
    public int specialPointProbability = 15;
    public int ChangeColorAfterXPoints = 10;
    /// <summary>
    /// Platforms get an integer Z scale from 1 to this value inclusive.
    /// </summary>
    public int maxZVariation = 2;
    static int maxQuadrants = 8;
    public static int CurrentQuadrant;
    public static PlatformAI firstPlatform;
    /// <summary>
    /// Set by NeedPooling when the front platform is behind the player, and consumed by Update on
    /// the next frame.
    /// </summary>
    public static bool NeedPoolingNow;

    public string StoreGameURL = "https://play.google.com/store/apps/details?id=com.example.twist&hl=en";
    public string FacebookUrl = "https://www.facebook.com/ExampleStudio/";
    public string TwitterURL = "https://twitter.com/ExampleStudio";

    private void Start()
    {
        PlayerTransform = gameEventsManager.playerTransform;
        scoreHandler = gameEventsManager.scoreHandler;
        scoreHandler.SetChangeColorXValues(ChangeColorAfterXPoints);
        PlatformsContainer = gameEventsManager.platformsContainer;
        InitializePlatforms();
    }

    void Update()
    {
        // Detection and pooling take alternate frames: one frame sets the flag, the next recycles
        // and clears it. At most one platform is recycled every two frames.
        if (NeedPoolingNow)
        {
            Pool();
            NeedPoolingNow = false;
        }
        else
        {
            NeedPooling();
        }
    }

    /// <summary>
    /// Rotates the ring left by one and places the old front platform after the old tail. For
    /// [A,B,C,D] the array becomes [B,C,D,A] and A is placed after D. The tail is captured before
    /// the shift because the shift moves it down one slot.
    /// </summary>
    public void Pool()
    {
        firstPlatform = AllPlatforms[0];
        PlatformAI lastPlatform = AllPlatforms[AllPlatforms.Length - 1];

        for (int i = 0; i < AllPlatforms.Length - 1; i++)
        {
            AllPlatforms[i] = AllPlatforms[i + 1];
        }

        AllPlatforms[AllPlatforms.Length - 1] = firstPlatform;
        SpawnPlatformForward(lastPlatform, firstPlatform);
    }

    void SpawnPlatformForward(PlatformAI lastPlatform, PlatformAI platformToshift)
    {
        // Set Z Scale and Z Position to match edges
        platformToshift.StretchMesh(Random.Range(1, maxZVariation + 1));
        // The gap between centers is half of each length, so the edges meet. A tail at z 10 with
        // BoundZ 4 and a new platform with BoundZ 2 give the new center 10 + 2 + 1 = 13.
        Vector3 tPos = lastPlatform.transform.position;
        tPos.z += lastPlatform.BoundZ / 2 + platformToshift.BoundZ / 2;
        platformToshift.transform.position = tPos;

        int tempQuadrant = lastPlatform.QuadrantValue;
        int randomValue = Random.Range(0, 2);

        if (randomValue == 0)
        {
            tempQuadrant--;         
        }
        else
        {
            tempQuadrant++;           
        }


        // Wraps into 0 to 7: stepping up from lane 7 gives 0, and stepping down from 0 gives 7.
        if (tempQuadrant >= maxQuadrants)
        {
            tempQuadrant -= maxQuadrants;
        }
        else if (tempQuadrant < 0)
        {
            tempQuadrant += maxQuadrants;
        }


        platformToshift.QuadrantValue = tempQuadrant;
        // The recycled platform is now the last array entry, so its index is Length - 1.
        PushPlatformInTheSky(AllPlatforms.Length - 1, platformToshift.QuadrantValue, false);
    }

    void NeedPooling()
    {
        Vector3 endPointZ = AllPlatforms[0].transform.position;
        // The front platform's far edge is its center plus half its depth.
        endPointZ.z = endPointZ.z + (AllPlatforms[0].BoundZ / 2);

        float distance = endPointZ.z - PlayerTransform.position.z;

        // Zero or less means the player's z has reached or passed that edge.
        if (distance <= 0)
        {
            NeedPoolingNow = true;
        }
    }

    void InitializePlatforms()
    {
        QuadrantValues.InitializeQuadrantValues();

        int quadrantValue = 0;

        for (int i = 0; i < AllPlatforms.Length; i++)
        {
            if (i < maxQuadrants)
            {
                // Only the first eight platforms define lanes, so the scene must place them in
                // lane order before play.
                QuadrantValues.QuadrantPositions[i] = AllPlatforms[i].transform.position;
                QuadrantValues.QuadrantRotations[i] = AllPlatforms[i].transform.eulerAngles;
            }

            // This is i modulo eight by integer division: i = 11 gives 11 - 8 * 1 = 3.
            // StartRandomizeQuadrantValues later replaces these values for every platform but the
            // first.
            quadrantValue = i - maxQuadrants * (i / maxQuadrants);

            AllPlatforms[i].QuadrantValue = quadrantValue;
            AllPlatforms[i].transform.parent = PlatformsContainer;
        }
       
        StartPlatformSetup();
    }

    void StartPlatformSetup()
    {
        // Lanes are assigned before placement because PushPlatformInTheSky reads each platform's
        // lane to pick its offset.
        StartRandomizeQuadrantValues();

        for (int i = 0; i < AllPlatforms.Length; i++)
        {
            if (i > 0)
            {
                StartSpawnPlatform(i);
            }
            else
            {
                // The first platform keeps its position and lane and only gets length 3. Every
                // later platform is placed relative to it.
                AllPlatforms[i].StretchMesh(3);
            }
        }
    }

    void StartRandomizeQuadrantValues()
    {
        // Starting at 1 makes the first assigned lane a neighbour of lane 0.
        CurrentQuadrant = 1;

        for (int i = 1; i < AllPlatforms.Length; i++)
        {
            int randomValue = Random.Range(0, 2);

            if (randomValue == 0)
            {
                // With the increment below, each lane is one above or one below the previous one.
                // On a 0 roll, value 1 becomes -1, wraps to 7 and is assigned. It then becomes 8,
                // and a 1 roll wraps it to 0.
                CurrentQuadrant -= 2;
            }


            if (CurrentQuadrant >= maxQuadrants)
            {
                CurrentQuadrant -= maxQuadrants;
            }
            else if (CurrentQuadrant < 0)
            {
                CurrentQuadrant += maxQuadrants;
            }

            AllPlatforms[i].QuadrantValue = CurrentQuadrant;
            CurrentQuadrant++;
        }
    }

    void StartSpawnPlatform(int platformIndex)
    {
        AllPlatforms[platformIndex].StretchMesh(Random.Range(1, maxZVariation + 1));
        Transform currentPlatform = AllPlatforms[platformIndex].transform;
        Vector3 tPos = currentPlatform.position;

        // This platform's center sits half of each length past the previous center, so the two
        // touch.
        tPos.z = AllPlatforms[platformIndex - 1].transform.position.z + AllPlatforms[platformIndex].BoundZ / 2 + AllPlatforms[platformIndex - 1].BoundZ / 2;
        currentPlatform.position = tPos;

        int quadrantValue = AllPlatforms[platformIndex].QuadrantValue;

        PushPlatformInTheSky(platformIndex, quadrantValue, true);
    }

    void PushPlatformInTheSky(int platformIndex, int quadrantValue, bool firstSpawn)
    {
        Transform platform = AllPlatforms[platformIndex].transform;
        float spawnDistance = 0f;

        if (firstSpawn)
        {
            // On first layout the offset grows along the track. Index 5 is pushed 3 * 10 = 30
            // units, the same as a recycled platform, and nearer ones are pushed less.
            spawnDistance = (3 * (platformIndex * 2));
        }
        else
        {
            spawnDistance = 30f;
        }

        // Integer Random.Range excludes the upper bound, so the result runs from 0 to
        // specialPointProbability.
        int specialPointProbabilityCheck = Random.Range(0, specialPointProbability + 1);

        if (specialPointProbabilityCheck == 0)
        {
            // Spawned before the offset below; as a child of the platform, it moves with it.
            SpawnSpecialPoint(platform, quadrantValue);     
        }
        

        // Even lanes shift along one axis. Odd lanes shift diagonally with each component divided
        // by 1.5, so lane 1 at distance 30 moves 20 down and 20 right. PlatformAI.Update then
        // brings the platform back to the lane's x and y.
        if (quadrantValue == 0)
        {
            platform.position += Vector3.down * spawnDistance;
        }
        if (quadrantValue == 1)
        {
            platform.position += (Vector3.down * spawnDistance / 1.5f) + (Vector3.right * spawnDistance / 1.5f);
        }
        if (quadrantValue == 2)
        {
            platform.position += Vector3.right * spawnDistance;
        }
        if (quadrantValue == 3)
        {
            platform.position += (Vector3.right * spawnDistance / 1.5f) + (Vector3.up * spawnDistance / 1.5f);
        }
        if (quadrantValue == 4)
        {
            platform.position += Vector3.up * spawnDistance;
        }
        if (quadrantValue == 5)
        {
            platform.position += (Vector3.up * spawnDistance / 1.5f) + (Vector3.left * spawnDistance / 1.5f);
        }
        if (quadrantValue == 6)
        {
            platform.position += Vector3.left * spawnDistance;
        }
        if (quadrantValue == 7)
        {
            platform.position += (Vector3.left * spawnDistance / 1.5f) + (Vector3.down * spawnDistance / 1.5f);
        }
    }

    void SpawnSpecialPoint(Transform platform, int quadrantValue)
    {
        GameObject specialSphere = Instantiate(Resources.Load("SpecialPoint"), platform.position, platform.rotation) as GameObject;
        Transform specialPointTransform = specialSphere.transform;
        specialPointTransform.parent = platform;

        // Lanes 3 to 6 put the point 0.6 units along the platform's negative up axis; all other
        // lanes put it along the positive axis.
        if (quadrantValue > 2 && quadrantValue < 7)
        {
            specialPointTransform.position -= platform.up * 0.6F;
        }
        else
        {
            specialPointTransform.position += platform.up * 0.6F;
        }
    }

    // RESPAWN ALL AFTER PALYERDEATH :)
    public void RespawnAll(PlatformAI currentPlatform)
    {
        // Index of the matching platform; it stays 0 if none matches.
        int curPlatIndex = 0;

        for (int i = 0; i < AllPlatforms.Length; i++)
        {
            if (AllPlatforms[i] == currentPlatform)
            {
                curPlatIndex = i;
            }
        }

        // The given platform comes first, then the platforms behind it in reverse order, then
        // those ahead of it in order. For [A,B,C,D,E] with C current, the result is [C,B,A,D,E].
        PlatformAI[] Buffer = new PlatformAI[AllPlatforms.Length];
        Buffer[0] = AllPlatforms[curPlatIndex];
        int bufferIndex = 0;

        // add platforms in behind
        int reverseIndex = curPlatIndex - 1;
        if (reverseIndex >= 0)
        {
            for (; reverseIndex >= 0; reverseIndex--)
            {
                bufferIndex++;
                Buffer[bufferIndex] = AllPlatforms[reverseIndex];
            }
        }

        // add platform in front
        reverseIndex = curPlatIndex;
        while (bufferIndex < (AllPlatforms.Length - 1))
        {
            reverseIndex++;
            if (reverseIndex >= AllPlatforms.Length)
            {
                reverseIndex = 0;
            }
            bufferIndex++;
            Buffer[bufferIndex] = AllPlatforms[reverseIndex];
        }

        AllPlatforms = Buffer;

        // Re-rolls lanes and lengths and re-lays every platform ahead of the new front platform,
        // which keeps its position.
        StartPlatformSetup();
    }
}
