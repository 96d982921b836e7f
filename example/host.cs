// The host's part, which the Unity editor and player do for the game: it builds the scenes
// intro, Menu and Level from the project's classes (as their scene files would wire them; art is
// blank), plays the soldier's attack clip, and passes on the player's clicks and mouse.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's three scenes in code and drives the engine on the game's behalf. Start
/// registers one builder per scene name in Engine.scenes and loads intro; each builder creates
/// objects, sets the public fields of the game's components, and passes templates through
/// Engine.Prefab so they leave the live scene and serve only for Instantiate. Wait runs fixed
/// frames and, while the soldier's Animator has attack set, calls fire1ac and fire2ac in place of
/// the clip's events. Click and Show work on whatever Engine.objects holds at the time, so they
/// always see the current scene.
/// </summary>
public static class host
{
    public static void Start()
    {
        Engine.scenes["intro"] = () => Obj("intro").AddComponent<intro>();
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Level"] = Level;
        // Application.LoadLevel clears every live object before running the builder, so calling
        // Start again restarts the game from intro with the save on disk.
        Application.LoadLevel("intro");
    }

    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        // The constructor adds the object to Engine.objects and to its parent's children. The
        // position set here is a world position, because the engine's Transform keeps no offset
        // from the parent.
        var o = new GameObject(name, parent);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    static Text Label(string name, GameObject parent = null) => Obj(name, 0, 0, parent).AddComponent<Text>();

    static GameObject Panel(string name, GameObject parent = null)
    {
        var o = Obj(name, 0, 0, parent);
        o.AddComponent<Image>();
        return o;
    }

    static GameObject Buton(string name, Action click, GameObject parent = null)
    {
        var o = Panel(name, parent);
        o.AddComponent<Button>().onClick += click;
        return o;
    }

    /// <summary>
    /// The box is w by h, centred on the position. With trigger set, contacts arrive as
    /// OnTriggerEnter2D instead of OnCollisionEnter2D.
    /// </summary>
    static GameObject Body(string name, float w, float h, float x = 0, float y = 0, bool trigger = false)
    {
        var o = Obj(name, x, y);
        var box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector3(w, h, 0);
        box.isTrigger = trigger;
        return o;
    }

    static void Menu()
    {
        var m = Obj("menumanager").AddComponent<menumanager>();
        m.paratext = Label("paratext");
        m.atakupgradeText = Label("atakupgradeText");
        m.atakleveltext = Label("atakleveltext");
        m.defansupgradeText = Label("defansupgradeText");
        m.defansleveltext = Label("defansleveltext");
        m.videparatext1 = Label("videparatext1");
        m.videoparatext2 = Label("videoparatext2");
        Buton("atakyukselt", m.atakyukselt);
        Buton("defansyukselt", m.defansyukselt);
        Buton("video", m.ShowRewardedVideo);
        Buton("deleteall", m.deleteall);
        m.parayok = Panel("parayok");
        m.loading = Panel("loading");
        m.aktif = new Sprite();
        m.pasif = new Sprite();
        // There are 11 slots and slot 0 has no button, so levels 1 to 10 sit at their own index.
        m.leveller = new GameObject[11];
        m.leveller[0] = Obj("leveller0");
        for (int i = 1; i < m.leveller.Length; i++)
        {
            // This copies the loop index so each lambda captures its own level. All lambdas share
            // the for variable i, so capturing it would give every button 11.
            int bolum = i;
            m.leveller[i] = Buton("level" + i, () => m.LevelYukleButon(bolum));
            Label("level" + i + "text", m.leveller[i]);
        }
    }

    static GameObject Attack(string name, float speed, bool collisionDestroy, float w, float h, float x = 0, float y = 0)
    {
        var o = Body(name, w, h, x, y);
        var a = o.AddComponent<wolf>();
        a.speed = speed;
        a.collisionDestroy = collisionDestroy;
        // Prefab takes the template out of the scene, so it neither updates nor collides;
        // gamemanager only ever sees copies of it.
        return Engine.Prefab(o);
    }

    static GameObject Zombi(string name, float speed, bool yavas)
    {
        var z = Body(name, 1, 1.5f);
        // Bullets hurt only objects with the Enemy tag.
        z.tag = "Enemy";
        z.AddComponent<SpriteRenderer>();
        z.AddComponent<Animator>();
        var e = z.AddComponent<enemy_kontrol>();
        e.speed = speed;
        e.yavas = yavas;
        e.canSlider = z.AddComponent<Slider>();
        e.hit = new[] { Obj("hit1", 0, 0, z).AddComponent<ParticleSystem>(), Obj("hit2", 0, 0, z).AddComponent<ParticleSystem>() };
        e.dieEffect = Engine.Prefab(Obj("olum"));
        e.olumsesprefab = Obj("olumses");
        e.olumsesprefab.AddComponent<AudioSource>();
        Engine.Prefab(e.olumsesprefab);
        e.olumses = new[] { new AudioClip(), new AudioClip() };
        // Prefab recurses into the children, so the hit particle objects leave the scene with z.
        return Engine.Prefab(z);
    }

    // The field: the camera at 0,0 sees x -10..10 and y -6..6. The soldier stands on the left,
    // zombies walk in from the right in three lanes (y 2, 0, -2).
    static void Level()
    {
        Obj("Main Camera").AddComponent<Camera>();
        // The 1.5 by 7 box at x -8 spans x -8.75..-7.25 and y -3.5..3.5, which covers all three
        // lanes. A 1-wide zombie therefore touches it once its x drops below -6.75.
        var asker = Body("asker", 1.5f, 7, -8, 0);
        asker.AddComponent<Animator>();
        asker.AddComponent<AudioSource>();
        var g = asker.AddComponent<gamemanager>();
        // These are world positions just right of the soldier's right edge at -7.25.
        g.fire1 = Obj("fire1", -7.2f, 0.3f, asker);
        g.fire2 = Obj("fire2", -7.2f, -0.3f, asker);
        g.bulletpos = Obj("bulletpos", -7.2f, 0, asker).transform;
        g.shoot1 = new AudioClip();
        g.shoot2 = new AudioClip();
        // The bullet moves by dir.normalized times speed each Update, so 0.3 per 0.02 s frame is
        // 15 units a second.
        var mermi = Body("mermi", 0.3f, 0.3f, 0, 0, true);
        mermi.AddComponent<bullet>().speed = 0.3f;
        g.bullet = Engine.Prefab(mermi);
        g.wolf = Attack("wolf", 0.15f, true, 1, 1);
        g.mermiyagmuru = Attack("mermiyagmuru", 0.2f, false, 0.5f, 7);
        // With speed 0, a 16 by 7 box centred at x 2 covers x -6..10 and y -3.5..3.5, which is the
        // whole field in front of the soldier.
        g.thunder = Attack("thunder", 0, true, 16, 7, 2, 0);
        g.wolfpos1 = Obj("wolfpos1", -6.5f, 2).transform;
        g.wolfpos2 = Obj("wolfpos2", -6.5f, 0).transform;
        g.wolfpos3 = Obj("wolfpos3", -6.5f, -2).transform;
        g.mermiyagmurupos = Obj("mermiyagmurupos", -6.5f, 0).transform;
        g.bloodSplatter = new[] { Engine.Prefab(Obj("kan1", -8, 0)), Engine.Prefab(Obj("kan2", -8, 0)) };

        g.starttext = Label("starttext");
        g.canslider = Obj("canslider").AddComponent<Slider>();
        g.wolfaktif = Buton("wolfaktif", g.wolfCikar);
        g.wolfpasif = Panel("wolfpasif");
        g.wolftext = Label("wolftext");
        g.mermiaktif = Buton("mermiaktif", g.mermiyagmurucikar);
        g.mermipasif = Panel("mermipasif");
        g.mermitext = Label("mermitext");
        g.thunderaktif = Buton("thunderaktif", g.thundercikar);
        g.thunderpasif = Panel("thunderpasif");
        g.thundertext = Label("thundertext");
        // These are cooldowns in seconds. In the tests, mermitext counts from 14 down after a
        // click, and thundertext shows 19.
        g.wolfgerisayim = 10;
        g.mermigersayim = 15;
        g.thundergerisayim = 20;
        g.finaluyari = Panel("finaluyari");
        g.final = Panel("final");
        g.finalbasliktext = Label("finalbasliktext", g.final);
        g.kazanilanparatext = Label("kazanilanparatext", g.final);
        Buton("menu", g.menubuton, g.final);

        var zm = Obj("zombimanager").AddComponent<zombimanager>();
        zm.zombi = new[] { Zombi("zombi", -0.03f, false), Zombi("yavaszombi", -0.015f, true) };
        zm.zombiPos = new[] { Obj("lane1", 9.5f, 2).transform, Obj("lane2", 9.5f, 0).transform, Obj("lane3", 9.5f, -2).transform };
        zm.zombiCikmaaralik = 2;
        zm.etapbasinaZombiSayisi = 10;
        zm.etapsayisi = 1;
        g.zombimng = zm;
        // This equals etapbasinaZombiSayisi times etapsayisi, 10 × 1.
        g.toplamdusmansayisi = 10;
    }

    /// <summary>
    /// This counts frames since the attack bool was last seen false.
    /// </summary>
    static int clipFrame;

    /// <summary>Runs game time in fixed frames. While the soldier's attack bool is set, its clip's
    /// events call fire1ac and fire2ac in turn, one every 0.1 s.</summary>
    public static void Wait(float seconds)
    {
        // Math.Round(seconds / frame) sets the frame count: 1.5 s gives 75 frames, and any wait
        // under 0.01 s runs none.
        for (int i = 0; i < Math.Round(seconds / Engine.frame); i++)
        {
            Engine.Step();
            // The gamemanager is looked up again each frame, because a Step may load another
            // scene.
            var g = Engine.objects.Select(o => o.GetComponent<gamemanager>()).FirstOrDefault(c => c != null);
            if (g == null || !g.GetComponent<Animator>().GetBool("attack")) clipFrame = 0;
            else if (clipFrame++ % 5 == 0)
            {
                if (clipFrame % 10 == 1) g.fire1ac();
                else g.fire2ac();
            }
        }
    }

    public static bool Click(string name)
    {
        // Only active objects count, so a button under a hidden panel cannot be clicked. A
        // disabled Button, such as a locked level, gives false.
        var b = Engine.objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(c => c != null);
        if (b == null || !b.enabled) return false;
        b.onClick();
        return true;
    }

    /// <summary>What the player sees: texts, sliders, buttons, open panels and living zombies
    /// with their health and screen position.</summary>
    public static string Show()
    {
        var s = new StringBuilder("scene " + Engine.sceneName + "\n");
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            // An Image reads as open only when it has no Button, so buttons show as clickable or
            // locked instead.
            var parts = o.components.Select(c => c switch
            {
                Text t => "\"" + t.text + "\"",
                Slider l => l.value + "/" + l.maxValue,
                Button b => b.enabled ? "clickable" : "locked",
                Image when o.GetComponent<Button>() == null => "open",
                enemy_kontrol e when e.enabled => Camera.main.WorldToScreenPoint(o.transform.position) is var p ? $"zombie at {p.x:0} {p.y:0}" : null,
                _ => null
            }).Where(p => p != null).ToList();
            // Objects with nothing to report are left out.
            if (parts.Count > 0) s.Append(o.name + ": " + string.Join(", ", parts) + "\n");
        }
        return s.ToString();
    }
}
