/*
 * Plays the office tasks end to end. Talking to a coworker takes on their task, and interacting
 * again with the right item in hand frees them, changes their texture and music, and can hand over
 * a reward item. Wrong items, trash pickup, exploding props, the light switch and the doors are
 * checked too. Play.Walk moves by a relative number of stations along the route, and Play.Equip
 * takes a 1-based slot number, while inventoryItems is 0-based.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OfficeTaskTests
{
    static InventoryFolder Folder => Play.Find<InventoryFolder>("InventoryFolder");
    /// <summary>
    /// Single throws unless exactly one task has the given name.
    /// </summary>
    static MiniTask_SO Task(string name) => MiniTask_Manager.Instance.miniTasks.Single(t => t.taskName == name);

    // From the start: talks to Gary, takes the Paper, and walks to the Printer with it in hand (station 7).
    static void TakePaperToThePrinter()
    {
        // Gary is at station 6 and the Paper is one station back. The Paper lands in slot 1, and
        // Equip(1) puts it in hand before the two-station walk to the Printer.
        Play.Walk(6);
        Play.Do("press Interact");
        Play.Walk(-1);
        Play.Do("press Interact");
        Play.Equip(1);
        Play.Walk(2);
    }

    // From the start: frees Simon with the Stapler, which puts the Key in slot 2; ends at Simon (station 4).
    static void FreeSimon()
    {
        // The Stapler at station 3 becomes slot 1. At Simon the first Interact talks to him, and
        // the second hands over the Stapler in hand.
        Play.Walk(3);
        Play.Do("press Interact");
        Play.Equip(1);
        Play.Walk(1);
        Play.Do("press Interact", "press Interact");
    }

    [Fact]
    public void TheRightItemAtAStationaryFreesItsCoworker()
    {
        Play.Scene(2);
        TakePaperToThePrinter();
        // Handing over the Paper at the Printer finishes Gary's task: his happy texture, his
        // thank-you line, one freed coworker, and CourtneyMusic at full volume while SimonMusic is
        // silent.
        Play.Do("press Interact", "wait 1");
        Assert.Equal("GaryHappy", Play.Find<MeshRenderer>("Gary").material.mainTexture.name);
        Assert.Equal("The Paper! Thank you!", Play.Dialogue);
        Assert.True(Task("Gary").isTaskFinished);
        Assert.Contains(Task("Gary"), MiniTask_Manager.Instance.finishedTask);
        Assert.Equal(1, GameManager.Instance.NPCFreed());
        Assert.Equal(1f, Play.Find<AudioSource>("CourtneyMusic").volume);
        Assert.Equal(0f, Play.Find<AudioSource>("SimonMusic").volume);
    }

    [Fact]
    public void CourtneyAndSimonTakeTheItemInHandAndSimonGivesTheKey()
    {
        Play.Scene(2);
        FreeSimon();
        Assert.Equal("SimonHappy", Play.Find<MeshRenderer>("Simon").material.mainTexture.name);
        Assert.Equal("Key", Folder.inventoryItems[1].ItemName);

        // Back at Courtney, the Coffee she needs is not in hand, so two Interacts leave her task
        // open, and her opening line is what shows.
        Play.Walk(-2);
        Play.Do("press Interact", "press Interact");
        Assert.False(Task("Courtney").isTaskFinished);
        Assert.StartsWith("Every day", Play.Dialogue);
    }

    [Fact]
    public void GarysWrongItemDropsHisTaskAndFreedHeGivesTheBadge()
    {
        Play.Scene(2);
        // Coffee is picked at station 1, Gary is spoken to at 6 and the Paper is taken at 5.
        // Offering the Coffee at the Printer (station 7) is refused.
        Play.Walk(1);
        Play.Do("press Interact");
        Play.Walk(5);
        Play.Do("press Interact");
        Play.Walk(-1);
        Play.Do("press Interact");
        Play.Walk(2);
        Play.Equip(1);
        Play.Do("press Interact");
        Assert.Equal("That's not what I need.", Play.Dialogue);
        Assert.DoesNotContain(Task("Gary"), MiniTask_Manager.Instance.activeTask);

        // Once his task is dropped, even the right Paper frees no one. After speaking to Gary
        // again at station 6, the Printer frees him and the Badge lands in the third slot.
        Play.Equip(2);
        Play.Do("press Interact");
        Assert.Equal(0, GameManager.Instance.NPCFreed());
        Play.Walk(-1);
        Play.Do("press Interact");
        Play.Walk(1);
        Play.Do("press Interact");
        Assert.Equal("Badge", Folder.inventoryItems[2].ItemName);
    }

    [Fact]
    public void PickingUpAllTheTrashFreesHenryAndTakesHisTaskOff()
    {
        Play.Scene(2);
        // Henry is at station 8 and the trash lies one station apart after him. The count of freed
        // coworkers stays at 0 until the third piece is picked up.
        Play.Walk(8);
        Play.Do("press Interact");
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(0, GameManager.Instance.NPCFreed());
            Play.Walk(1);
            Play.Do("press Interact");
        }
        Assert.Equal(1, GameManager.Instance.NPCFreed());
        Assert.Equal("I'm free! Thank you!", Play.Dialogue);
        Assert.Empty(MiniTask_Manager.Instance.activeTask);
    }

    [Fact]
    public void SarahSaysNoAtTheTowerIsFreedAtHerComputerAndTheTowerExplodes()
    {
        Play.Scene(2);
        FreeSimon();
        // From Simon (station 4) this reaches the light switch at 17 and opens the storeroom at 18
        // with the Key. It steps in, interacts and steps back out, then refuses the USB at the
        // tower (14).
        Play.Walk(13);
        Play.Do("press Interact");
        Play.Equip(2);
        Play.Walk(1);
        Play.Do("press Interact", "hold Move 0 1", "wait 1", "release Move", "press Interact", "hold Move 0 -1", "wait 1", "release Move");
        Play.Walk(-6);
        Play.Do("press Interact");
        Play.Equip(3);
        Play.Walk(2);
        Play.Do("press Interact");
        Assert.Equal("That's not what I need.", Play.Dialogue);
        Play.Do("wait 5");
        Assert.StartsWith("Every day", Play.Dialogue);

        // After speaking to Sarah at 12, the USB frees her at her computer (13). The tower takes
        // its explosion only when it is interacted with after that.
        Play.Walk(-2);
        Play.Do("press Interact");
        Play.Walk(1);
        Play.Do("press Interact");
        Assert.True(Task("Sarah").isTaskFinished);
        Assert.Null(GameObject.Find("tower").GetComponent<VFXExplosion>());
        Play.Walk(1);
        Play.Do("press Interact");
        Assert.NotNull(GameObject.Find("tower").GetComponent<VFXExplosion>());
    }

    [Fact]
    public void TheLaptopExplodesOnceLoganIsFreed()
    {
        Play.Scene(2);
        // Gary is freed first. Then, talking to Logan at 15 and bringing the second slot's item to
        // 16 starts the sparks, smoke and electricity, each with its sound.
        TakePaperToThePrinter();
        Play.Do("press Interact");
        Play.Walk(8);
        Play.Do("press Interact");
        Play.Equip(2);
        Play.Walk(1);
        Play.Do("press Interact", "wait 0.02");
        var effects = new[] { "Sparks", "Smoke", "Electricity" }.Select(GameObject.Find).ToArray();
        Assert.All(effects, e => Assert.True(e.GetComponent<ParticleSystem>().isPlaying && e.GetComponent<AudioSource>().isPlaying));
        // The electricity emits from the laptop's own mesh.
        Assert.Equal(Play.Find<MeshRenderer>("Laptop"), effects[2].GetComponent<ParticleSystem>().shape.meshRenderer);
        // Sparks end within two seconds and electricity within fifteen, while the smoke keeps
        // going.
        Play.Do("wait 2");
        Assert.Null(GameObject.Find("Sparks"));
        Play.Do("wait 13");
        Assert.Null(GameObject.Find("Electricity"));
        Assert.NotNull(GameObject.Find("Smoke"));
    }

    [Fact]
    public void TheLightSwitchLightsTheStoreroomAndShowsTheUsb()
    {
        Play.Scene(2);
        Assert.Null(GameObject.Find("USB"));
        // The light switch is 17 stations along the route. Until it is used the USB is inactive,
        // so Find returns null for it.
        Play.Walk(17);
        Play.Do("press Interact");
        Assert.True(Play.Find<Light>("StoreroomLight").enabled);
        Assert.NotNull(GameObject.Find("USB"));
    }

    [Fact]
    public void DoorsOpenShutUnlockWithTheKeyAndTheBossDoorWantsSixFreed()
    {
        Play.Scene(2);
        // The door at station 19 turns 90 degrees with its collider off. Calling Interact again
        // shuts it and turns the collider back on.
        Play.Walk(19);
        var door = Play.Find<Door>("Door");
        Play.Do("press Interact", "wait 3");
        Assert.False(door.GetComponent<BoxCollider>().enabled);
        Assert.Equal(90f, Quaternion.Angle(Quaternion.identity, door.transform.localRotation), 0);
        door.Interact("");
        Play.Do("wait 3");
        Assert.True(door.GetComponent<BoxCollider>().enabled);

        // At station 20, Logan's office door is named "locked" and stays shut with its collider on
        // when no key is held.
        Play.Walk(1);
        Assert.Equal("locked", Play.Find<OpenableDoor>("Logan's office").objectName);
        Play.Do("press Interact", "wait 1");
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, GameObject.Find("LoganOfficeDoor").transform.localRotation), 0);
        Assert.True(Play.Find<BoxCollider>("Logan's office").enabled);

        Play.Walk(1);
        // The boss door at station 21 wants six freed coworkers. With five it leaves the Office
        // loaded, and the sixth makes the same Interact load the boss cutscene.
        for (int i = 0; i < 5; i++) GameManager.Instance.FreeNPC();
        Play.Do("press Interact");
        Assert.Equal("Office", Play.SceneName);
        GameManager.Instance.FreeNPC();
        Play.Do("press Interact");
        Assert.Equal("BossCutscene", Play.SceneName);
    }

    [Fact]
    public void TheStoreroomDoorOpensOnlyWithTheKeyInHand()
    {
        Play.Scene(2);
        FreeSimon();
        Play.Walk(14);
        // Without the Key in hand the storeroom stays blocked; equipping it from slot 2 opens the
        // door.
        Play.Do("press Interact");
        Assert.True(Play.Find<BoxCollider>("Storeroom").enabled);
        Play.Equip(2);
        Play.Do("press Interact");
        Assert.True(Play.Find<Door>("Storeroom").isOpen);
    }

    [Fact]
    public void TheCarriedCoffeeSloshesWhileMovingAndSettles()
    {
        Play.Scene(2);
        Play.Walk(1);
        Play.Do("press Interact");
        Play.Equip(1);
        // After ten seconds at rest the coffee's plane has y = 1. A 0.2-second move tilts it below
        // 0.99, and ten still seconds bring it back to 1.
        Play.Do("wait 10");
        Vector4 Plane() => Play.Find<MeshRenderer>("Coffee").material.GetVector("_ABCD_Plane");
        Assert.Equal(1f, Plane().y, 3);
        Play.Do("hold Move 1 0", "wait 0.2");
        Assert.True(Plane().y < 0.99f);
        Play.Do("release Move", "wait 10");
        Assert.Equal(1f, Plane().y, 3);
    }
}
