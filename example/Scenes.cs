// The engine's scenes and prefabs, built in code: the objects that the scripts look up by name or
// are handed, with blank art. They stand in for the Unity editor's scene files.
using System.Linq;
using TMPro;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Handed to Bt_RateGame as its Param, so that button passes this link to the OpenURl action of
    /// ButtonActionManager.
    /// </summary>
    public const string StoreUrl = "https://play.google.com/store/apps/details?id=com.dorrara.weshwesh";

    /// <summary>
    /// Must run after every EngineLoop.Reset, which empties the scene table, and before LoadLevel
    /// looks up "Boot" in it.
    /// </summary>
    public static void Register()
    {
        EngineLoop.RegisterScene("Boot", Boot);
        // Builds nothing but queues Game; LoadLevel clears the pending level before building, so
        // Game loads at the end of the following frame.
        EngineLoop.RegisterScene("AnimIntro", () => Application.LoadLevel("Game"));
        EngineLoop.RegisterScene("Game", Game);
    }

    static void Boot()
    {
        // The four character prefabs, Perso1 to Perso4, go into Players in that order, so Perso1
        // sits at index 0.
        var manager = Make("GlobalManager").AddComponent<GlobalManager>();
        manager.Players = Enumerable.Range(1, 4).Select(Character).ToList();
        var logo = Make("logo_dorrara");
        logo.AddComponent<SpriteRenderer>();
        logo.AddComponent<LogoAnim>().Djingle = Clip("Djingle");
    }

    static void Game()
    {
        Make("Main Camera", new Vector3(0, 0, -10)).AddComponent<Camera>().tag = "MainCamera";
        Make("UiCamera", new Vector3(0, 0, -10)).AddComponent<Camera>();
        Make("ShopCamera", new Vector3(0, 0, -10)).AddComponent<Camera>().enabled = false;
        foreach (string sound in new[] { "SonClick", "Music", "LooseSound" }) Make(sound).AddComponent<AudioSource>();

        var ground = Make("Ground", new Vector3(0, -2, 0), new Vector3(20, 1.5f, 1));
        ground.tag = "Ground";
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.AddComponent<BoxCollider2D>();
        var backgrounds = Make("Backgrounds");
        // Three sprites BG1 to BG3 are made as children of Backgrounds at its origin, and RandomBG
        // receives their transforms in that order.
        backgrounds.AddComponent<RandomBG>().bgs = Enumerable.Range(1, 3).Select(i => Sprite("BG" + i, 1, backgrounds.transform).transform).ToArray();
        var npc = Make("Bedave", new Vector3(2.8f, -0.9f, 1));
        npc.AddComponent<Animator>();
        var bedave = npc.AddComponent<Npc_Bedave>();
        // Feu and Fumee are particle systems on children placed at the NPC's position.
        bedave.feu = Make("Feu", npc.transform.position, Vector3.one, npc.transform).AddComponent<ParticleSystem>();
        bedave.fumee = Make("Fumee", npc.transform.position, Vector3.one, npc.transform).AddComponent<ParticleSystem>();

        var props = Make("Props");
        var score = Make("ScoreLabel", new Vector3(0, 4.2f, 0));
        var level = Make("LevelManager").AddComponent<LevelManager>();
        level.propsContainer = props.transform;
        level.ScoreLabel = score.AddComponent<TextMeshPro>();
        level.imageTuto = Sprite("imageTuto", 1, null).GetComponent<SpriteRenderer>();
        level.imageTuto.enabled = false;
        Transform explosion = Explosion();
        // One explosion prefab is shared by all three junk prefabs Dechet1 to Dechet3, whereas
        // each character builds its own in Character.
        level.Prefabs = Enumerable.Range(1, 3).Select(i => Junk("Dechet" + i, explosion)).ToArray();
        // Arrow and DangerDog become prefabs before their scripts are added; prefabs are out of
        // the scene, so these scripts are neither woken nor updated on the originals.
        level.ArrowPrefab = Prefab(Sprite("Arrow", 0.3f, null)).transform;
        level.ArrowPrefab.gameObject.AddComponent<FollowArrow>();
        level.DogArrow = Prefab(Sprite("DangerDog", 0.3f, null)).transform;
        level.DogArrow.gameObject.AddComponent<DangerDog>();
        // The dog gets a collider but no Rigidbody2D, unlike the junk, and keeps a reference to
        // the DangerDog prefab through DogArrow.
        var dog = Sprite("Dog", 1, null);
        dog.tag = "Props";
        dog.AddComponent<BoxCollider2D>();
        var dogScript = dog.AddComponent<Dog>();
        dogScript.Speed = 2;
        dogScript.decalageX = 4;
        dogScript.DogArrow = level.DogArrow;
        level.DogPrefab = Prefab(dog).transform;

        var ui = Make("Ui").AddComponent<UiManager>();
        var panel = Make("Panel", new Vector3(0, 1.5f, 0));
        ui.Panel = panel.transform;
        ui.GameOverText = Make("GameOverText", new Vector3(0, 2.5f, 0), Vector3.one, panel.transform).transform;
        ui.GameScoreTXT = Make("GameScoreTXT", new Vector3(-1, 1.5f, 0), Vector3.one, panel.transform).AddComponent<TextMeshPro>();
        ui.BestScoreTXT = Make("BestScoreTXT", new Vector3(1, 1.5f, 0), Vector3.one, panel.transform).AddComponent<TextMeshPro>();
        ui.ScoreInGame = score.transform;
        ui.Logo = Sprite("Logo", 2, null).transform;
        ui.Logo.position = new Vector3(0, 3, 0);
        var play = Button("Bt_Play", new Vector3(0, 0.2330389f, 0.380358f), 1.2f, "LevelManager", "LaunchGame", null, null);
        play.hideAfter = true;
        play.shouldSetTime = true;
        ui.PlayBt = play.transform;
        var buttons = Make("Boutons").transform;
        // A row of five buttons at y -3.5 under Boutons, spaced 1.25 apart from x -2.5 to 2.5.
        Button("Bt_Shop", new Vector3(-2.5f, -3.5f, 0), 0.8f, "Ui", "ShowShop", null, buttons);
        Button("Bt_Rank", new Vector3(-1.25f, -3.5f, 0), 0.8f, "Ui", "ShowRank", null, buttons);
        Button("Bt_ShareFb", new Vector3(0, -3.5f, 0), 0.8f, "SocialStuff", "ShareToFb", null, buttons);
        Button("Bt_ShareTwitter", new Vector3(1.25f, -3.5f, 0), 0.8f, "SocialStuff", "ShareToTwitter", null, buttons);
        Button("Bt_NoAds", new Vector3(2.5f, -3.5f, 0), 0.8f, "SocialStuff", "BuyNoMoreAds", null, buttons);
        var shop = Make("Shop").transform;
        for (int i = 1; i <= 4; i++)
        {
            // Buttons sit at x = -4 + 1.6 i: i = 1 gives -2.4, then -0.8, 0.8 and 2.4; each passes
            // its number as text, "1" to "4", to ChoosePlayer.
            var character = Button("Bt_Perso" + i, new Vector3(-4f + 1.6f * i, 2, 0), 0.8f, "GlobalManager", "ChoosePlayer", "" + i, shop);
            // Lock and check sprites are children placed on their button's position.
            Sprite("Lock_perso" + i, 1, character.transform);
            Sprite("Check_perso" + i, 1, character.transform);
        }
        Button("Bt_CloseShop", new Vector3(0, -1.5f, 0), 0.8f, "Ui", "HideShop", null, shop);
        Make("ShareScoreTXT", new Vector3(0, -2.5f, 0)).AddComponent<TextMeshPro>();
        // The name BtPromo matters: GameServicesLib finds the object by it once the promo data has
        // loaded.
        var promo = Make("BtPromo", new Vector3(-2.5f, 4, 0));
        promo.AddComponent<BoxCollider>();
        promo.AddComponent<BtPromo>().mRend = promo.AddComponent<MeshRenderer>();
        Button("Bt_RateGame", new Vector3(2.5f, 4, 0), 0.8f, "ButtonActionManager", "OpenURl", StoreUrl, null);
        Make("SocialStuff").AddComponent<SocialStuff>();
        Make("ButtonActionManager").AddComponent<ButtonActionManager>();
    }

    // Each character: Player2D with its body, box, animator and ground check; its Blood, Graveyard
    // (which leaves a tomb) and Explosion prefabs.
    static GameObject Character(int number)
    {
        // Each character is a sprite tagged Player, with a Rigidbody2D of drag 5 and a groundCheck
        // child 0.6 below its origin.
        var go = Sprite("Perso" + number, 1, null);
        go.tag = "Player";
        go.AddComponent<Rigidbody2D>().drag = 5;
        go.AddComponent<BoxCollider2D>();
        var player = go.AddComponent<Player2D>();
        player.anim = go.AddComponent<Animator>();
        Make("groundCheck", new Vector3(0, -0.6f, 0), Vector3.one, go.transform);
        player.Blood = Prefab(Sprite("Blood", 0.5f, null)).transform;
        // Tomb (mass 1) becomes a prefab held by the Graveyard body (mass 5), whose ToGraveYard
        // gets it as Tombe; neither bounces.
        var tomb = Body(Sprite("Tomb", 0.6f, null), 1, 0);
        tomb.AddComponent<Pop>().Sound = Clip("Pop");
        var grave = Body(Sprite("Graveyard", 0.6f, null), 5, 0);
        grave.AddComponent<SmallRebound>();
        grave.AddComponent<ToGraveYard>().Tombe = Prefab(tomb).transform;
        player.Graveyard = Prefab(grave).transform;
        player.Explosion = Explosion();
        // Making the character a prefab also takes groundCheck out of the scene, since Prefab
        // recurses into children.
        return Prefab(go);
    }

    static Transform Junk(string name, Transform explosion)
    {
        // Junk bodies weigh 1 and bounce with 0.5, and carry the Props tag also given to the dog.
        var junk = Body(Sprite(name, 0.4f, null), 1, 0.5f);
        junk.tag = "Props";
        var dechet = junk.AddComponent<Dechet>();
        dechet.Explosion = new[] { explosion };
        dechet.Sound = Clip("Hit");
        return Prefab(junk).transform;
    }

    static Transform Explosion()
    {
        var explosion = Make("Explosion");
        explosion.AddComponent<ParticleSystem>();
        explosion.AddComponent<Renderer>();
        explosion.AddComponent<partcileforeground>();
        return Prefab(explosion).transform;
    }

    /// <summary>
    /// Adds a Rigidbody2D of the given mass and a BoxCollider2D of the given bounciness, returning
    /// the same object.
    /// </summary>
    static GameObject Body(GameObject go, float mass, float bounciness)
    {
        go.AddComponent<Rigidbody2D>().mass = mass;
        go.AddComponent<BoxCollider2D>().bounciness = bounciness;
        return go;
    }

    /// <summary>
    /// Builds a clickable object scaled size by size with a 3D BoxCollider; a null param becomes
    /// the empty string, so Param is never null.
    /// </summary>
    static BtGUi Button(string name, Vector3 position, float size, string manager, string action, string param, Transform parent)
    {
        var go = Make(name, position, new Vector3(size, size, 1), parent);
        go.AddComponent<BoxCollider>();
        var button = go.AddComponent<BtGUi>();
        button.ManagerName = manager;
        button.action = action;
        button.Param = param ?? string.Empty;
        // Shop children are detected by their parent's name: they are clicked through ShopCamera
        // and their BtGUi starts disabled.
        if (parent != null && parent.name == "Shop")
        {
            button.CameraName = "ShopCamera";
            button.enabled = false;
        }
        return button;
    }

    static GameObject Sprite(string name, float size, Transform parent)
    {
        // A sprite is placed on its parent's position, or at the origin with no parent, and scaled
        // size by size.
        var go = Make(name, parent == null ? Vector3.zero : parent.position, new Vector3(size, size, 1), parent);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Make(string name, Vector3 position = default(Vector3), Vector3? scale = null, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localScale = scale ?? Vector3.one;
        go.transform.position = position;
        return go;
    }

    static GameObject Prefab(GameObject go) { return EngineLoop.Prefab(go); }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }
}
