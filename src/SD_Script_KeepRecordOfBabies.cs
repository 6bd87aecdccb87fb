/*
 * Keeps track of which baby objects follow the player object this script is attached to. Each
 * frame it refreshes a health bar and one icon per baby, and once health reaches zero it waits
 * respawnTimeDelay seconds before restoring the saved checkpoint position, health and baby
 * positions. Other scripts report babies joining or leaving through the check methods, and a baby
 * asks targetPositionForBaby where to stand.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SD_Script_KeepRecordOfBabies : MonoBehaviour
{

    public GameObject UI_FullHealthBar;
    public GameObject UI_YellowBabyIcon;
    public GameObject UI_BlueBabyIcon;
    public GameObject UI_GreenBabyIcon;

    private GameObject jami;
    /// <summary>
    /// Holds no duplicates as long as entries arrive through
    /// checkAndAddThisBabyAsFollowingRightNow; Update reads only the objects' names from it.
    /// </summary>
    public List<GameObject> babiesFollowingRightNow = new List<GameObject>();

    /// <summary>
    /// Keys are only ever added here, never removed, and all values are re-captured each time a new
    /// baby is added.
    /// </summary>
    public Dictionary<GameObject, Vector3> babiesFollowingAtMostRecentCheckPoint = new Dictionary<GameObject, Vector3>();

    /// <summary>
    /// Start sets this to the starting position, and Update moves the player back here on respawn.
    /// </summary>
    public Vector3 mostRecentRespawnCheckPoint;
    public float healthAtMostRecentCheckPoint;

    public float respawnTimeDelay = 1f;
    /// <summary>
    /// Grows only while health is zero or below, and is reset once a respawn happens.
    /// </summary>
    private float delayTimeElapsed = 0f;

	// Use this for initialization
	void Start ()
    {
        // The cached reference is read by targetPositionForBaby.
        jami = this.gameObject;
        mostRecentRespawnCheckPoint = this.gameObject.transform.position;
        healthAtMostRecentCheckPoint = this.gameObject.GetComponent<SD_Script_CollisionManager>().health;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Health is measured against 3, so a health of 1.5 fills half the bar; values above 3 stay
        // full and negative values show empty.
        UI_FullHealthBar.GetComponent<Image>().fillAmount = Mathf.Clamp01(this.GetComponent<SD_Script_CollisionManager>().health / 3f);

        List<string> listOfBabiesNamesNow = new List<string>();

        foreach (GameObject go in babiesFollowingRightNow)
        {
            listOfBabiesNamesNow.Add(go.name);
        }

        // Hiding every icon first lets an icon disappear on the frame its baby leaves the list.
        UI_BlueBabyIcon.SetActive(false);
        UI_GreenBabyIcon.SetActive(false);
        UI_YellowBabyIcon.SetActive(false);


        // Matching is by exact GameObject name, so a renamed baby shows no icon.
        if (listOfBabiesNamesNow.Contains("Blue baby"))
            UI_BlueBabyIcon.SetActive(true);

        if (listOfBabiesNamesNow.Contains("Yellow baby"))
            UI_YellowBabyIcon.SetActive(true);

        if (listOfBabiesNamesNow.Contains("Green baby"))
            UI_GreenBabyIcon.SetActive(true);

        if (this.GetComponent<SD_Script_CollisionManager>().health <= 0f)
        {
            delayTimeElapsed += Time.deltaTime;

            // With a 1 second delay at 60 frames per second, about 60 frames pass here before the
            // respawn. The bar and icons above are still updated during the wait.
            if (delayTimeElapsed < respawnTimeDelay)
                return;

            delayTimeElapsed = 0f;

            jami.transform.position = mostRecentRespawnCheckPoint;
            jami.GetComponent<SD_Script_CollisionManager>().health = healthAtMostRecentCheckPoint;

            // Every baby recorded at the checkpoint is moved back, including any that stopped
            // following afterwards.
            List<GameObject> listOfBabies = new List<GameObject>(babiesFollowingAtMostRecentCheckPoint.Keys);

            for (int i = 0; i != listOfBabies.Count; i++)
            {
                GameObject babyGO = listOfBabies[i];
                babyGO.transform.position = babiesFollowingAtMostRecentCheckPoint[babyGO];
            }
        }
    }

    //Baby should ask these functions to figure out where it should be
    public int numberOfBabiesFollowingRightNow()
    {
        return babiesFollowingRightNow.Count;
    }

    /// <summary>
    /// Gives the point keepDistance away from the player along the line toward the baby. With the
    /// player at (0,0,0), the baby at (3,4,0) and keepDistance 2, forward is (0.6,0.8,0) and the
    /// target is (1.2,1.6,0). If the baby sits exactly on the player, Normalize gives a zero vector
    /// and the target is the player's own position.
    /// </summary>
    public Vector3 targetPositionForBaby(GameObject baby, float keepDistance)
    {
        Vector3 jamiPosition = jami.transform.position;
        Vector3 babyPosition = baby.transform.position;

        Vector3 forward = babyPosition - jamiPosition;
        forward.Normalize();

        Vector3 targetPosition = jamiPosition + forward * keepDistance;

        return targetPosition;
    }

    /// <summary>
    /// Adding a baby that is already listed does nothing.
    /// </summary>
    public void checkAndAddThisBabyAsFollowingRightNow(GameObject baby)
    {
        if (!babiesFollowingRightNow.Contains(baby))
            babiesFollowingRightNow.Add(baby);
    }

    public void checkAndRemoveThisBabyAsFollowingRightNow(GameObject baby)
    {
        if (babiesFollowingRightNow.Contains(baby))
            babiesFollowingRightNow.Remove(baby);
    }

    /// <summary>
    /// Only a baby that is not yet recorded triggers a snapshot. It then stores the new baby's
    /// position and overwrites the stored position of every baby already recorded with its current
    /// position.
    /// </summary>
    public void checkAndAddThisBabyAsFollowingAtMostRecentCheckPoint(GameObject baby)
    {
        if (!babiesFollowingAtMostRecentCheckPoint.ContainsKey(baby))
        {
            babiesFollowingAtMostRecentCheckPoint.Add(baby, baby.transform.position);

            // The keys are copied first so the loop can overwrite values without enumerating the
            // dictionary it is changing.
            List<GameObject> listOfBabies = new List<GameObject>(babiesFollowingAtMostRecentCheckPoint.Keys);

            for (int i = 0; i != listOfBabies.Count; i++)
            {
                GameObject babyGO = listOfBabies[i];
                babiesFollowingAtMostRecentCheckPoint[babyGO] = babyGO.transform.position;
            }
        }
            
    }



}
