/*
 * Fires once per trigger when the player enters a world section. It sets the player's jump
 * permission and sectionOf3 flag, places the camera for the section's region, reports progress to
 * RunManager and raises the player's speed. In metro sections, up or down moves the follow
 * camera's static height by 5 units, and down also lowers the player's minimum height. In guell
 * sections, up raises it by 5. Other cases return the camera to place. A direction of 10 or 11
 * reports the pre-end or end section, and any other value is passed on as a normal section.
 */
using UnityEngine;
using System.Collections;

public class WorldSectionTrigger : MonoBehaviour
{
    public bool sectionOf3, is_T_Section;
    public bool isSubway;

    public bool isEnabled = true, isJumpAllowed = true;

    public WorldSection.RegionType Region;
    public bool up, down;
    public int direction;

    private WaitForSeconds waitForStaticPos = new WaitForSeconds(1.5f);

    void OnTriggerEnter(Collider col)
    {
        if (!isEnabled)
        {
            return;
        }
        if (!col.gameObject.tag.Equals("Player"))
        {
            return;
        }
        // Cleared before any other work, so a second overlap does not run the section logic again.
        // Nothing here sets it back to true.
        isEnabled = false;

        PlayerController.instance.canJump = isJumpAllowed;

        switch (Region)
        {
            case WorldSection.RegionType.generic:
                {
                    CameraLookAt.instance.SetCameraPosition(4, -4.5f, 18.45f);
                    CameraFollow.instance.downUp = false;
                    CameraFollow.instance.CameraBackToPlace();
                }
                break;

            case WorldSection.RegionType.gothic:
                {
                    CameraLookAt.instance.SetCameraPosition(3f, -4.5f, 9.45f);
                }
                break;

            case WorldSection.RegionType.metro:
                {
                    if (up)
                    {
                        CameraLookAt.instance.SetCameraPosition(2.5f, -5.5f, 5.3f);
                        CameraFollow.instance.downUp = true;
                        // The height accumulates, so two up sections in a row leave it 10 above
                        // where it started.
                        CameraFollow.instance.staticYPos = CameraFollow.instance.staticYPos + 5;
                    }
                    else if (down)
                    {
                        CameraLookAt.instance.SetCameraPosition(2.5f, -5.5f, 5.3f);
                        CameraFollow.instance.downUp = true;
                        CameraFollow.instance.staticYPos = CameraFollow.instance.staticYPos - 5;
                        // Going down also lowers the player's minimum static height by 5, which
                        // the up branch does not change.
                        PlayerController.instance.staticMinYPos -= 5;
                    }
                    else
                    {
                        CameraLookAt.instance.SetCameraPosition(3.25f, -5.5f, 15f);
                        CameraFollow.instance.downUp = false;
                        CameraFollow.instance.CameraBackToPlace();
                    }

                }
                break;

            case WorldSection.RegionType.ramb:
                {
                    CameraLookAt.instance.SetCameraPosition(3, -5.5f, 10.3f);

                }
                break;

            case WorldSection.RegionType.guell:
                {
                    // Guell uses the same camera position as generic and reads only up, so a guell
                    // section with down set returns the camera to place.
                    CameraLookAt.instance.SetCameraPosition(4, -4.5f, 18.45f);
                    if (up)
                    {
                        CameraFollow.instance.downUp = true;
                        CameraFollow.instance.staticYPos = CameraFollow.instance.staticYPos + 5;
                    }
                    else
                    {
                        CameraFollow.instance.downUp = false;
                        CameraFollow.instance.CameraBackToPlace();
                    }

                }
                break;

            // Any region without its own case gets the generic camera setup.
            default:
                {
                    CameraLookAt.instance.SetCameraPosition(4, -4.5f, 18.45f);
                    CameraFollow.instance.downUp = false;
                    CameraFollow.instance.CameraBackToPlace();
                }
                break;
        }

        // Both branches write the flag, so each section overrides whatever the previous one set.
        if(sectionOf3)
        {
            PlayerController.instance.sectionOf3 = true;
        }
        else
        {
            PlayerController.instance.sectionOf3 = false;

        }

        // 10 and 11 act as markers here and are never passed to OnSectionAchieved as directions.
        if (direction == 10)
        {
            RunManager.instance.PreEndSectionAchieved();
        }
        else if (direction == 11)
        {
            RunManager.instance.EndSectionAchieved();
        }
        else
        {
            RunManager.OnSectionAchieved(direction, is_T_Section, Region);
        }

        // Speed rises once per section entered, after the section has been reported.
        PlayerController.instance.IncreaseSpeed();
    }

    private IEnumerator ChangePlayerStaticY(int value)
    {
        yield return waitForStaticPos;
        PlayerController.instance.staticMinYPos += value;
    }
}
