/*
 * Drives a baby that, once marked as following, trails the player within a range while a raycast
 * toward the player hits the player first. Each frame it decides whether to stay in the follow
 * list held by the player's record-keeping component, asks that component for its target slot and
 * moves toward it. A blocked sight line unsettles the baby and removes it from the list; it
 * settles again only within four units.
 */
using System;
using UnityEngine;

public class SD_Script_FollowTheJellyFish : MonoBehaviour
{
	public GameObject JellyFish;
	public bool isFollowing;
	public float followingSpeed = 2f;
	public float followingDistance = 3f;
	public float keepDistance = 1f;
	public bool babyIsCalmed = true;

	public Vector3 defaultSpawnLocation;
	
	private LayerMask hitMask;
    private bool removeBabyFromFollowList;
    public Light myLight;	// public so that the Light shows in the inspector

	void Start()
	{
		babyIsCalmed = true;
        // Only these layers can stop the ray, so objects on other layers never hide the player.
        hitMask = LayerMask.GetMask("Corals", "Enemies", "Player");
        defaultSpawnLocation = transform.position;
	}
	
	// Update is called once per frame
	void Update()
	{
        // Cleared first so a removal request never carries over between frames, paused ones
        // included.
        removeBabyFromFollowList = false;

        if (SD_Script_GameManager.Instance.GameIsPaused == true)
        {
            return;
        }

        bool isPathForFollowingSafe = IsPathSafeToFollow();
        
        if(isFollowing)
		{
            float distanceToJamiFromBaby = Vector3.Distance(JellyFish.transform.position, transform.position);

            if (babyIsCalmed)
            {
                // follow
                if(isPathForFollowingSafe)
                {

                    if(distanceToJamiFromBaby < followingDistance)
                    {
                        // increase circle collider radius for the baby
                        GetComponent<CircleCollider2D>().radius = 1.0f;
                        myLight.intensity = 0.0f;
                        // check current state and add the baby if it is not already added.
                        JellyFish.GetComponent<SD_Script_KeepRecordOfBabies>().checkAndAddThisBabyAsFollowingRightNow(gameObject);

                        // compute the new position, only then call function to move towards the position 
                        Vector3 newPosition = JellyFish.GetComponent<SD_Script_KeepRecordOfBabies>()
                            .targetPositionForBaby(gameObject, keepDistance);

                        float movementStep = followingSpeed * Time.deltaTime;

                        transform.position = Vector3.MoveTowards(transform.position, newPosition, movementStep);
                    }
                    else
                    {
                        // When out of range the baby is dropped from the list and its light
                        // brightens, but isFollowing stays true, so it rejoins when the player
                        // comes back.
                        removeBabyFromFollowList = true;
                        myLight.intensity = 2.5f;
                    }
                }
            }

            if(isPathForFollowingSafe == false)
            {
                babyIsCalmed = false;
                removeBabyFromFollowList = true;
            }

            // Baby may not be calm
            if(babyIsCalmed == false)
            {
                removeBabyFromFollowList = true;
            }

            if(babyIsCalmed == false)
            {
                // A baby within four units is settled again here; it stays settled next frame only
                // if the sight line is clear.
                if(distanceToJamiFromBaby <= 4.0f) babyIsCalmed = true;
            }

            if(removeBabyFromFollowList)
            {
                JellyFish.GetComponent<SD_Script_KeepRecordOfBabies>().checkAndRemoveThisBabyAsFollowingRightNow(gameObject);
            }
        }		
	}

    bool IsPathSafeToFollow()
    {
        RaycastHit2D hit;
        Vector2 myPosition, targetPosition, direction;

        myPosition = transform.position;
        targetPosition = JellyFish.transform.position;
        direction = (targetPosition - myPosition);
        Debug.DrawRay(myPosition, direction, Color.green);
        direction.Normalize();

        // The ray returns the first hit on the masked layers, and the path counts as clear only
        // when that hit is tagged Player.
        hit = Physics2D.Raycast(myPosition, direction, 1000f, hitMask);

        if (hit.collider != null)
        {
            if (hit.collider.tag == "Player")
            {
                // nothing blocks the way to Jami
                return true;
            }
        }

        return false;
    }
}
