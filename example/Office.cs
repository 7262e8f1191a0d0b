// The Office scene (build index 2). Everything stands in a row along x, one station every 3 m, 2 m ahead of the
// player's line (z = 0): strafing right one second (hold Move 1 0, wait 1, release Move) goes one station on.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Places a collider object on the station row at x = station × 3 and z = 2, with height as y,
    /// so station 4 lands at (12, height, 2); the BoxCollider is added after the other components.
    /// </summary>
    static GameObject Box(string name, float station, float height, Vector3 size, params Type[] components)
    {
        GameObject obj = Obj(name, null, new Vector3(station * 3, height, 2), components);
        obj.AddComponent<BoxCollider>().size = size;
        return obj;
    }

    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        // A copy of the caller's array with RectTransform appended, so every object built here is
        // a UI element at local position zero.
        var types = new List<Type>(components) { typeof(RectTransform) };
        return Obj(name, parent, Vector3.zero, types.ToArray());
    }

    static Stationary Stationary(Type type, string name, float station, NPCBase target)
    {
        // A 0.8 m cube at 1.6 m height; the cast needs the given type to be Stationary or derived
        // from it, else it throws. The name doubles as objectName, and target may be null, as for
        // the light switch.
        var stationary = (Stationary)Box(name, station, 1.6f, new Vector3(0.8f, 0.8f, 0.8f), typeof(MeshRenderer), type).GetComponent(type);
        (stationary.objectName, stationary.targetNPC) = (name, target);
        return stationary;
    }

    static Door Door(string name, float station, string doorType)
    {
        // A 1 × 2 × 0.1 m panel at height 1; this scene passes the door types "locked", "boss" and
        // the empty string.
        var door = Box(name, station, 1, new Vector3(1, 2, 0.1f), typeof(Door)).GetComponent<Door>();
        (door.objectName, door.doorType) = (name, doorType);
        return door;
    }

    static void Dialogue(Transform canvas)
    {
        // The portrait, speaker and text start empty under a panel on the given canvas, and the
        // panel is switched off only after its children exist, so they are built but hidden;
        // Office and BossCutscene both call this.
        var dialogue = Obj("DialogueManager", null, Vector3.zero, typeof(DialogueManager)).GetComponent<DialogueManager>();
        dialogue.dialoguePanel = Ui("DialoguePanel", canvas, typeof(Image));
        dialogue.profilePicture = Picture("Portrait", dialogue.dialoguePanel.transform, null);
        dialogue.NPC_name = Text("SpeakerName", dialogue.dialoguePanel.transform, "");
        dialogue.dialogueText = Text("DialogueText", dialogue.dialoguePanel.transform, "");
        dialogue.dialoguePanel.SetActive(false);
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static Image Picture(string name, Transform parent, string sprite)
    {
        var image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
        // A null art name leaves the image without a sprite, so Show lists nothing for it, as for
        // the inventory slots.
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    static void Office()
    {
        // The player and its camera first: Camera.main is the player's.
        GameObject player = Obj("Player", null, new Vector3(0, 1.01f, 0), typeof(Rigidbody), typeof(PlayerInput), typeof(TempPlayerController), typeof(PlayerInteraction));
        // Obj sets local positions, so the camera sits 0.6 m above the player's 1.01 m, at 1.61 m
        // in the world.
        Camera camera = Obj("PlayerCamera", player.transform, new Vector3(0, 0.6f, 0), typeof(Camera)).GetComponent<Camera>();
        // Centred at x = 30 and 80 wide, the floor spans x = -10 to 70, under every station from 0
        // to 21 (x = 0 to 63), with its top face at y = 0.
        Obj("Floor", null, new Vector3(30, -0.5f, 0), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(80, 1, 20);
        Transform hud = Ui("HUD", null, typeof(Canvas)).transform;

        // Managers, before the coworkers that ask them for their tasks.
        var startFade = Ui("StartFade", hud, typeof(Image), typeof(TransitionToBlack)).GetComponent<TransitionToBlack>();
        Set(startFade, "Duration", 1f, "isStartTransition", true);

        var volume = Obj("PostProcessing", null, Vector3.zero, typeof(Volume)).GetComponent<Volume>();
        // One component of each of five effect types; the five end values set below follow the
        // same order.
        volume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
        volume.profile.Add<FilmGrain>();
        volume.profile.Add<ColorAdjustments>();
        volume.profile.Add<PaniniProjection>();
        volume.profile.Add<ChromaticAberration>();
        volume.profile.Add<LensDistortion>();
        var distorter = Obj("SceneDistorter", null, Vector3.zero, typeof(SceneDistorter)).GetComponent<SceneDistorter>();
        distorter.volume = volume;
        distorter.bgms = new AudioSource[4];
        for (int i = 0; i < 4; i++)
        {
            // Four 180 s tracks without a MusicVolumeManager, since savedVolume is false; only
            // track 0 starts audible.
            distorter.bgms[i] = Music("Bgm" + i, 180, false);
            distorter.bgms[i].volume = i == 0 ? 1 : 0;
        }
        (distorter.endIntensityFILMGR, distorter.endSaturationCOLADJ, distorter.endDistancePANINI, distorter.endIntensityABER, distorter.endIntensityLENS) = (1, -100, 1, 1, -0.6f);

        var rewinder = Obj("Rewinder", null, Vector3.zero, typeof(Rewinder)).GetComponent<Rewinder>();
        var rewindDisplay = Ui("RewindDisplay", hud, typeof(RawImage)).GetComponent<RawImage>();
        // Display and icon start hidden; the rewinder gets its own fade prefab, separate from
        // StartFade, plus the player's camera.
        rewindDisplay.enabled = false;
        Image rewindIcon = Picture("RewindIcon", hud, "RewindIcon");
        rewindIcon.gameObject.SetActive(false);
        Set(rewinder, "transitionToBlack", FadePrefab(), "targetCamera", camera, "rewindDisplay", rewindDisplay, "blinkingIcon", rewindIcon);

        var endOfTime = Obj("EndOfTime", null, Vector3.zero, typeof(EndOfTime)).GetComponent<EndOfTime>();
        endOfTime.panel = Ui("EndOfTimePanel", hud, typeof(Image));
        Text("EndOfTimeText", endOfTime.panel.transform, "Time is running out!");

        // Built after the rewinder, distorter and end-of-time objects it is handed; its timer is
        // an empty HUD text.
        var game = Obj("GameManager", null, Vector3.zero, typeof(GameManager)).GetComponent<GameManager>();
        (game.timer, game.rewinder, game.distorter, game.endOfTime) = (Text("Timer", hud, ""), rewinder, distorter, endOfTime);

        var tasks = Obj("MiniTask_Manager", null, Vector3.zero, typeof(MiniTask_Manager)).GetComponent<MiniTask_Manager>();
        // Starts empty; each Coworker call below appends one task, six in all, which matches
        // maxTaskCount 6.
        tasks.miniTasks = new List<MiniTask_SO>();
        GameObject taskPrefab = Ui("Task", null);
        // A parentless prefab entry: name and description texts, a hidden Tick image and an empty
        // Box image.
        taskPrefab.isPrefab = true;
        Text("TaskName", taskPrefab.transform, "");
        Text("TaskDescription", taskPrefab.transform, "");
        Picture("ChekcBox", taskPrefab.transform, "Tick").gameObject.SetActive(false);
        Picture("ChekcBoxEmpty", taskPrefab.transform, "Box");
        Image notePad = Picture("NotePadPanel", hud, "NotePad");
        // The notepad starts 400 units below the HUD origin; NotePadOpen, an empty object at the
        // origin, becomes its targetPosition.
        notePad.transform.localPosition = new Vector3(0, -400, 0);
        var notePadButton = Ui("NotePad", hud, typeof(Button)).GetComponent<Button>();
        notePadButton.onClick.AddListener(tasks.NotePad);
        Set(tasks, "taskPrefab", taskPrefab, "taskParent", Ui("TaskList", notePad.transform).transform, "notePadButton", notePadButton,
            "NotePadTrasnform", notePad.transform, "targetPosition", Ui("NotePadOpen", hud).transform, "maxTaskCount", 6, "spacing", 60, "openingSpeed", 4);

        Dialogue(hud);

        var audio = Obj("AudioManager", null, Vector3.zero, typeof(AudioManager)).GetComponent<AudioManager>();
        // Each Coworker call appends a silent track here and a task to tasks.miniTasks, so index i
        // of both lists is the same coworker.
        audio.npcMusics = new List<AudioSource>();

        // The inventory: a folder of five slots, each an image holding an item.
        var folder = Ui("InventoryFolder", hud, typeof(InventoryFolder)).GetComponent<InventoryFolder>();
        folder.player = player;
        folder.folderSpeed = 200;
        // Each sound is one more AudioSource on the folder's own object, with a 0.3 s clip that
        // does not play on awake.
        AudioSource FolderSound(string name)
        {
            var sound = folder.gameObject.AddComponent<AudioSource>();
            (sound.clip, sound.playOnAwake) = (Clip(name, 0.3f), false);
            return sound;
        }
        (folder.audioOpen, folder.audioClose, folder.audioSelect, folder.audioDeselect, folder.audioDrop) =
            (FolderSound("Open"), FolderSound("Close"), FolderSound("Select"), FolderSound("Deselect"), FolderSound("Drop"));
        for (int i = 0; i < 5; i++)
        {
            Image slot = Picture("Slot" + (i + 1), folder.transform, null);
            slot.color = new Color(1, 1, 1, 0.2f);
            // inventoryItems is indexed, not created, here, so the folder must already hold an
            // array of at least five entries. Each item sits in a translucent slot (alpha 0.2).
            folder.inventoryItems[i] = Ui("Item" + (i + 1), slot.transform, typeof(Image), typeof(ItemDragAndDrop)).GetComponent<ItemDragAndDrop>();
            (folder.inventoryItems[i].inventoryManager, folder.inventoryItems[i].mainCamera) = (folder.gameObject, camera.transform);
        }

        GameObject infoBox = Ui("InfoBox", hud, typeof(Image));
        // Horizontally, an object at the player's own station is 2 m ahead and one at the next
        // station √(3² + 2²) ≈ 3.6 m off, either side of this 3 m range.
        Set(player.GetComponent<PlayerInteraction>(), "interactionRange", 3f, "inventory", folder, "infoBox", infoBox, "infoText", Text("InfoText", infoBox.transform, ""), "cam", camera);
        var controller = player.GetComponent<TempPlayerController>();
        Set(controller, "rb", player.GetComponent<Rigidbody>(), "playerInput", player.GetComponent<PlayerInput>(), "cameraTransform", camera.transform,
            "inventoryPanel", folder.gameObject, "distorter", distorter, "rewinder", rewinder, "sprintMultiplier", 2f);

        // Items, coworkers and what they use, station by station.
        Items Item(string name, float station, bool shown = true)
        {
            var item = Box(name, station, 1.6f, new Vector3(0.3f, 0.3f, 0.3f), typeof(MeshRenderer), typeof(Items)).GetComponent<Items>();
            item.setItemName(name, Art(name));
            // Inactive when shown is false, as for Key and Badge.
            item.gameObject.SetActive(shown);
            return item;
        }
        T Coworker<T>(string name, float station, string item, string description, string finalize) where T : NPCBase
        {
            // T may be NPCBase itself, as for Logan; the textures are 1 × 1 placeholders named
            // after the coworker.
            var npc = Box(name, station, 1, new Vector3(1, 2, 1), typeof(MeshRenderer), typeof(T)).GetComponent<T>();
            (npc.objectName, npc.inventory) = (name, folder);
            (npc.sadTexture, npc.happyTexture) = (new Texture2D(1, 1) { name = name + "Sad" }, new Texture2D(1, 1) { name = name + "Happy" });
            (npc.defaultText, npc.freeText) = ($"Every day is the same day. {description}, please.", "I'm free! Thank you!");
            // name, taskName and npcName all take the coworker's name, and taskObject is the
            // wanted item, null for Henry.
            var task = ScriptableObject.CreateInstance<MiniTask_SO>();
            (task.name, task.taskName, task.npcName, task.taskDescription, task.taskObject, task.finalizeTask) = (name, name, name, description, item, finalize);
            (task.diaStringTrue, task.diaStringFalse) = ($"The {item}! Thank you!", "That's not what I need.");
            (task.sadSprite, task.happySprite) = (Art(name + "Sad"), Art(name + "Happy"));
            tasks.miniTasks.Add(task);
            AudioSource music = Music(name + "Music", 180, false);
            music.volume = 0;
            audio.npcMusics.Add(music);
            return npc;
        }
        Items coffee = Item("Coffee", 1);
        var liquid = coffee.gameObject.AddComponent<LiquidSim>();
        Set(liquid, "planeCenter", Obj("LiquidPlane", coffee.transform, Vector3.zero).transform, "liquidMaterial", new Material(null) { name = "Liquid" },
            "liquidContainer", coffee.GetComponent<MeshRenderer>());
        // Each item stands one station before the coworker who wants it: Coffee 1 for Courtney 2,
        // Stapler 3 for Simon 4, Paper 5 for Gary 6.
        Coworker<Courtney>("Courtney", 2, "Coffee", "Bring me a coffee", "Courtney has her coffee");
        Item("Stapler", 3);
        // Simon's hidden Key shares his station; "Key" is also the storeroom door's keyName, and
        // Gary's hidden Badge is the item Logan's task names.
        var simon = Coworker<Simon>("Simon", 4, "Stapler", "Find my stapler", "Simon has his stapler");
        (simon.itemToGive, simon.itemSprite, simon.item) = ("Key", Art("Key"), Item("Key", 4, false).gameObject);
        Item("Paper", 5);
        var gary = Coworker<Gary>("Gary", 6, "Paper", "Put paper in the printer", "The printer has paper");
        (gary.itemToGive, gary.itemSprite, gary.item) = ("Badge", Art("Badge"), Item("Badge", 6, false).gameObject);
        // [^1] is Gary's task only because his Coworker call ran just before; moved elsewhere,
        // this line would change another task.
        tasks.miniTasks[^1].falseObject = "Coffee";
        Stationary(typeof(Stationary), "Printer", 7, gary);
        var henry = Coworker<Henry>("Henry", 8, null, "Pick up the three pieces of trash", "The floor is clean");
        // Matches the three trash boxes below at stations 9 to 11 (x = 27, 30, 33), which all
        // share objectName "Trash".
        henry.totalTrashCount = 3;
        for (int i = 1; i <= 3; i++)
        {
            var trash = Box("Trash" + i, 8 + i, 1.6f, new Vector3(0.3f, 0.3f, 0.3f), typeof(TrashPickup)).GetComponent<TrashPickup>();
            (trash.objectName, trash.henryNpc) = ("Trash", henry);
        }
        var sarah = Coworker<Sarah>("Sarah", 12, "USB", "Plug the USB stick into my computer", "Sarah's computer has the USB");
        // Both the Computer at 13 and the tower at 14 target Sarah, but only the Computer is
        // stored as her computerStationary.
        sarah.computerStationary = Stationary(typeof(SarahStationary), "Computer", 13, sarah);
        Stationary(typeof(SarahStationary), "tower", 14, sarah);
        Stationary(typeof(ComputerTask), "Laptop", 16, Coworker<NPCBase>("Logan", 15, "Badge", "Swipe the badge at my laptop", "Logan's laptop is unlocked"));

        // The storeroom: its light switch beside the locked door, the USB stick inside, 3 m further in.
        var lightSwitch = (LightSwitch)Stationary(typeof(LightSwitch), "Light switch", 17, null);
        // x = 54 is station 18, the storeroom door's; z = 5 is 3 m past the row at z = 2.
        lightSwitch.roomLight = Obj("StoreroomLight", null, new Vector3(54, 3, 5), typeof(Light)).GetComponent<Light>();
        lightSwitch.usbObject = Item("USB", 18).gameObject;
        // Item first places the USB on the row at z = 2; this moves it under the storeroom light.
        lightSwitch.usbObject.transform.position = new Vector3(54, 1.6f, 5);
        Door("Storeroom", 18, "locked").keyName = "Key";
        Door("Door", 19, "");
        // Built with Box rather than Door, so neither objectName nor doorType is set; its
        // MeshRenderer sits on a child.
        var office = Box("Logan's office", 20, 1, new Vector3(1, 2, 0.1f), typeof(OpenableDoor)).GetComponent<OpenableDoor>();
        office.isOfficeRoom = true;
        Obj("LoganOfficeDoor", office.transform, Vector3.zero, typeof(MeshRenderer));
        Door("Boss door", 21, "boss");

        var vfx = Obj("VFXManager", null, Vector3.zero, typeof(VFXManager)).GetComponent<VFXManager>();
        ParticleSystem Effect(string name, float duration)
        {
            GameObject effect = Obj(name, null, Vector3.zero, typeof(ParticleSystem));
            effect.isPrefab = true;
            ParticleSystem.MainModule main = effect.GetComponent<ParticleSystem>().main;
            main.duration = duration;
            return effect.GetComponent<ParticleSystem>();
        }
        // Each effect outlasts its sound: smoke 10 s with a 3 s clip, sparks 2 s with 1 s,
        // electricity 5 s with 2 s.
        Set(vfx, "smokePrefab", Effect("Smoke", 10), "sparksPrefab", Effect("Sparks", 2), "electricityPrefab", Effect("Electricity", 5),
            "smokeSound", Clip("SmokeSound", 3), "sparksSound", Clip("SparksSound", 1), "electricitySound", Clip("ElectricitySound", 2));

        // 3 m above the boss door's spot at station 21 (x = 63, z = 2); built with Obj, so
        // RectTransform is listed by hand.
        var info = Obj("InfoCanvas", null, new Vector3(63, 3, 2), typeof(RectTransform), typeof(Canvas), typeof(InfoCanvas)).GetComponent<InfoCanvas>();
        info.itemName = Text("InfoCanvasText", info.transform, "The boss");
    }
}
