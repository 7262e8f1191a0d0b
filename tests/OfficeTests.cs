/*
 * Checks the player and the interface in the office scene. Tests move with Play.Walk or with held
 * Move and Look actions, click inventory slots and the notepad, and then assert on transforms,
 * layers, UI text, colors and the inventory slots. Saved settings are passed to Play.Scene as
 * pairs, so sensitivity and volumes can be checked as they are applied on load.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OfficeTests
{
    static Transform Player => GameObject.Find("Player").transform;
    static InventoryFolder Folder => Play.Find<InventoryFolder>("InventoryFolder");

    [Fact]
    public void WalkLookAtTheSavedSensitivitySprintAndComeBackFromOutOfBounds()
    {
        Play.Scene(2, ("mouseSensitivity", 30f));
        Play.Walk(1);
        // One station along the route puts the player at x = 3.
        Assert.Equal(3f, Player.position.x, 3);
        // At sensitivity 30, holding Look at x = 1 for one second gives forward.x = 0.5, which is
        // a 30-degree turn, since sin 30° = 0.5.
        Play.Do("hold Look 1 0", "wait 1", "release Look");
        Assert.Equal(0.5f, Player.forward.x, 3);
        // One second of sprinting forward covers 6 units from where the walk ended.
        Play.Do("hold Sprint", "hold Move 0 1", "wait 1", "release Move", "release Sprint");
        Assert.Equal(6f, Vector3.Distance(new Vector3(3, 1.01f, 0), Player.position), 2);

        // A velocity set from outside keeps its y of -1 through the next 0.05 seconds.
        Player.GetComponent<Rigidbody>().linearVelocity = Vector3.down;
        Play.Do("wait 0.05");
        Assert.Equal(-1f, Player.GetComponent<Rigidbody>().linearVelocity.y);

        // Once the player is dropped to y = -5, a single frame returns them to y = 1.01.
        Player.position = new Vector3(0, -5, 0);
        Play.Do("wait 0.02");
        Assert.Equal(1.01f, Player.position.y, 3);
    }

    [Fact]
    public void LookingAtAnInteractableHighlightsItAndShowsItsName()
    {
        Play.Scene(2);
        GameObject coffee = GameObject.Find("Coffee");
        Play.Walk(1);
        // Looking at the Coffee puts it on layer 3 and shows its name. Looking away returns it to
        // layer 0 and hides the info box.
        Assert.Equal(3, coffee.layer);
        Assert.Equal("Coffee", Play.Find<TextMeshProUGUI>("InfoText").text);
        Play.Walk(-1);
        Assert.Equal(0, coffee.layer);
        Assert.Null(GameObject.Find("InfoBox"));

        // After an off-axis look, the info canvas faces the same way as the camera.
        Play.Do("hold Look 2 1", "wait 1", "release Look");
        Assert.Equal(0f, Vector3.Distance(Camera.main.transform.forward, GameObject.Find("InfoCanvas").transform.forward), 3);
    }

    [Fact]
    public void PickingUpPutsTheItemInTheFirstFreeSlot()
    {
        Play.Scene(2);
        GameObject coffee = GameObject.Find("Coffee");
        Play.Walk(1);
        Play.Do("press Interact");
        Play.Walk(2);
        Play.Do("press Interact");
        Assert.False(coffee.activeSelf);
        // The Coffee fills slot 0 and the Stapler at station 3 fills slot 1, leaving the third
        // slot empty. The second slot's image shows the Stapler sprite.
        Assert.Equal(new[] { "Coffee", "Stapler", null }, new[] { 0, 1, 2 }.Select(i => Folder.inventoryItems[i].ItemName));
        Assert.Equal("Stapler", Play.Find<Image>("Item2").sprite.name);
    }

    [Fact]
    public void TheInventoryActionSlidesTheFolderFreesTheCursorAndStopsLooking()
    {
        Play.Scene(2);
        // The inventory action slides the folder to x = -50 within 0.5 seconds and unlocks the
        // cursor. While it is open, Look input leaves the player facing +z, and a second press
        // slides it back to 30 and locks the cursor again.
        Play.Do("press inventory");
        Assert.True(Folder.audioOpen.isPlaying);
        Play.Do("wait 0.5");
        Assert.Equal(-50f, Folder.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Play.Do("hold Look 1 0", "wait 1", "release Look");
        Assert.Equal(1f, Player.forward.z, 3);

        Play.Do("press inventory");
        Assert.True(Folder.audioClose.isPlaying);
        Play.Do("wait 0.5");
        Assert.Equal(30f, Folder.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void LeftClickOnASlotEquipsTheItemAndAgainUnequipsIt()
    {
        Play.Scene(2);
        GameObject coffee = GameObject.Find("Coffee");
        Play.Walk(1);
        // Clicking an item equips it: it is shown, parented to the camera, and the slot's color
        // changes. Clicking the same item again hides it and clears the current item.
        Play.Do("press Interact", "press inventory", "wait 0.5", "click Item1");
        Assert.Equal("Coffee", Play.Find<PlayerInteraction>("Player").GetCurItem());
        Assert.True(coffee.activeSelf);
        Assert.Equal(Camera.main.transform, coffee.transform.parent);
        Assert.Equal(0.2f, Play.Find<Image>("Slot1").color.g);

        Play.Do("click Item1");
        Assert.Equal("", Play.Find<PlayerInteraction>("Player").GetCurItem());
        Assert.False(coffee.activeSelf);
        Assert.Equal(0.2f, Play.Find<Image>("Slot1").color.a);
    }

    [Fact]
    public void RightClickDropsTheItemOnTheFloorAndItCanBePickedUpAgain()
    {
        Play.Scene(2);
        GameObject coffee = GameObject.Find("Coffee");
        Play.Walk(1);
        // A right click drops the equipped Coffee at (3, 0.02, 2), empties slot 0 and hides its
        // icon. Looking down at it for a second and interacting puts it back in slot 0.
        Play.Do("press Interact", "press inventory", "wait 0.5", "click Item1", "click Item1 right");
        Assert.True(coffee.activeSelf);
        Assert.Equal(new Vector3(3, 0.02f, 2).ToString(), coffee.transform.position.ToString());
        Assert.Null(Folder.inventoryItems[0].ItemName);
        Assert.False(Play.Find<Image>("Item1").enabled);

        Play.Do("press inventory", "wait 0.5", "hold Look 0 -1.833", "wait 1", "release Look", "press Interact");
        Assert.False(coffee.activeSelf);
        Assert.Equal("Coffee", Folder.inventoryItems[0].ItemName);
    }

    [Fact]
    public void TalkingShowsTheDialogueForFiveSecondsAndAddsTheTask()
    {
        Play.Scene(2);
        // Courtney is at station 2. Talking shows her name, sad portrait and line, adds her as the
        // only active task, and the panel is gone after five seconds.
        Play.Walk(2);
        Play.Do("press Interact");
        Assert.Equal("Courtney", Play.Find<TextMeshProUGUI>("SpeakerName").text);
        Assert.Equal("CourtneySad", Play.Find<Image>("Portrait").sprite.name);
        Assert.StartsWith("Every day is the same day.", Play.Find<TextMeshProUGUI>("DialogueText").text);
        Assert.Equal("Courtney", Assert.Single(MiniTask_Manager.Instance.activeTask).taskName);
        Play.Do("wait 5");
        Assert.Null(GameObject.Find("DialoguePanel"));
    }

    [Fact]
    public void TheNotepadSlidesOpenAndShutListsTasksAndTicksAFinishedOne()
    {
        Play.Scene(2);
        Vector3 shut = GameObject.Find("NotePadPanel").transform.position;
        Play.Walk(2);
        // The q key slides the notepad to the open anchor within half a second, and the notepad
        // lists the active task.
        Play.Do("press Interact", "press q", "wait 0.5");
        Assert.Equal(GameObject.Find("NotePadOpen").transform.position, GameObject.Find("NotePadPanel").transform.position);
        Assert.Equal("Courtney", Play.Find<TextMeshProUGUI>("TaskName").text);

        Play.Walk(-1);
        // Giving Courtney the Coffee ticks the checkbox and greys the task name. Clicking the
        // notepad slides it back to where it started.
        Play.Do("press Interact", "press inventory", "wait 0.5", "click Item1", "press inventory", "wait 0.5");
        Play.Walk(1);
        Play.Do("press Interact");
        Assert.NotNull(GameObject.Find("ChekcBox"));
        Assert.Null(GameObject.Find("ChekcBoxEmpty"));
        Assert.Equal(Color.gray, Play.Find<TextMeshProUGUI>("TaskName").color);

        Play.Do("click NotePad", "wait 0.5");
        Assert.Equal(shut, GameObject.Find("NotePadPanel").transform.position);

        // With the cap lowered to two, talking at stations 4, 6 and 8 leaves only Simon and Henry
        // listed.
        MiniTask_Manager.Instance.maxTaskCount = 2;
        for (int i = 0; i < 3; i++)
        {
            Play.Walk(2);
            Play.Do("press Interact");
        }
        Assert.Equal(new[] { "Simon", "Henry" }, Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.name == "TaskName").Select(t => t.text));
    }

    [Fact]
    public void SavedVolumesReachTheListenerAndTheMusic()
    {
        // The saved main volume sets the listener's volume in the office, and the saved music
        // volume sets the menu music's volume.
        Play.Scene(2, ("mainVolume", 0.3f));
        Assert.Equal(0.3f, AudioListener.volume);
        Play.Scene(0, ("musicVolume", 0.6f));
        Assert.Equal(0.6f, Play.Find<AudioSource>("MenuMusic").volume);
    }
}
