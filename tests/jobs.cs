/*
 * Xunit tests play the game only through host.Start, host.Wait, host.Click and Input, then read
 * the result back from Engine.objects, UI components and PlayerPrefs. The constructor gives each
 * test an empty temporary save file and releases the mouse. Menu seeds the save and opens the Menu
 * scene, and Level goes on to click a level button. Engine, host, Input and gamemanager's counters
 * are static and shared, so the assembly attribute turns off parallel runs. WaitUntil and Shoot
 * advance 0.02 s frames until a condition holds, and fail past a time limit.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each thing the game does, then the rules they rest on. Each starts from a
/// scene load with its own PlayerPrefs file, and plays the scenes as the example program builds them.</summary>
public class jobs
{
    public jobs()
    {
        // GetTempFileName creates an empty file, and PlayerPrefs reloads whenever the path
        // changes, so each test starts with no keys.
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
        // Input is static, so a button a previous test left held is released here.
        Input.Set(KeyCode.Mouse0, false);
    }

    static void Menu(int para = 100, int attack = 1, int defense = 1, int level = 1)
    {
        PlayerPrefs.SetInt("intro", 10);
        PlayerPrefs.SetInt("para", para);
        PlayerPrefs.SetInt("attacklevel", attack);
        PlayerPrefs.SetInt("defenselevel", defense);
        PlayerPrefs.SetInt("level", level);
        host.Start();
        Application.LoadLevel("Menu");
        // One frame lets menumanager's Start run and fill in the texts.
        host.Wait(0.02f);
    }

    static void Level(int bolum, int para = 0, int attack = 1, int level = 0)
    {
        // Taking the maximum keeps the chosen level unlocked.
        Menu(para, attack, 1, Math.Max(bolum, level));
        Assert.True(host.Click("level" + bolum));
        host.Wait(0.02f);
    }

    /// <summary>
    /// This returns null for a hidden panel, which the tests use to mean not shown.
    /// </summary>
    static GameObject Obj(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    static string Text(string name) => Obj(name).GetComponent<Text>().text;
    static gamemanager Game => Obj("asker").GetComponent<gamemanager>();
    /// <summary>
    /// A dead zombie stays in Engine.objects for a while with its enemy_kontrol disabled, so only
    /// enabled ones count as living.
    /// </summary>
    static enemy_kontrol[] Zombies => Engine.objects.Select(o => o.GetComponent<enemy_kontrol>()).Where(e => e != null && e.enabled).ToArray();
    /// <summary>
    /// This also counts inactive objects. Copies carry the (Clone) suffix that Instantiate adds.
    /// </summary>
    static int Count(string name) => Engine.objects.Count(o => o.name == name);

    static void WaitUntil(Func<bool> done, float seconds = 60)
    {
        // t counts game seconds, so the default limit is 3000 frames.
        for (float t = 0; !done(); t += 0.02f)
        {
            Assert.True(t < seconds, "waited too long");
            host.Wait(0.02f);
        }
    }

    /// <summary>Holds the mouse on the nearest living zombie until done.</summary>
    static void Shoot(Func<bool> done)
    {
        Input.Set(KeyCode.Mouse0, true);
        WaitUntil(() =>
        {
            // Zombies walk in from x 9.5, so the smallest x is the one closest to the soldier.
            var z = Zombies.OrderBy(e => e.transform.position.x).FirstOrDefault();
            // The mouse is set in screen pixels through the same camera mapping: a zombie at (5,
            // 0) gives (600, 240).
            if (z != null) Input.mousePosition = Camera.main.WorldToScreenPoint(z.transform.position);
            return done();
        });
        Input.Set(KeyCode.Mouse0, false);
    }

    [Fact]
    public void first_launch_starts_at_100_and_a_relaunch_keeps_the_save()
    {
        host.Start();
        // Intro hands over to Menu between 2.9 and 3.1 s.
        host.Wait(2.9f);
        Assert.Equal("intro", Engine.sceneName);
        host.Wait(0.2f);
        Assert.Equal("Menu", Engine.sceneName);
        Assert.Equal("$100", Text("paratext"));
        Assert.Equal(new[] { "Lv.1", "Lv.1", "1" }, new[] { Text("atakleveltext"), Text("defansleveltext"), Text("level1text") });
        PlayerPrefs.SetInt("para", 2500);
        host.Start();
        host.Wait(3.1f);
        Assert.Equal("$2500", Text("paratext"));
    }

    [Fact]
    public void menu_shows_prices_and_labels_and_locks_the_levels_not_reached()
    {
        // Prices follow the level: attack Lv.2 costs $2000 and defense Lv.3 costs $3000.
        Menu(2500, 2, 3, 3);
        Assert.Equal(new[] { "$2500", "$2000", "$3000", "Lv.2", "Lv.3", "+$1000", "+$1000" },
            new[] { "paratext", "atakupgradeText", "defansupgradeText", "atakleveltext", "defansleveltext", "videparatext1", "videoparatext2" }.Select(Text));
        Assert.Equal("3", Text("level3text"));
        Assert.True(Obj("level3").GetComponent<Button>().enabled);
        Assert.Equal("", Text("level4text"));
        Assert.False(host.Click("level4"));
        Assert.Equal("Menu", Engine.sceneName);
    }

    [Fact]
    public void attack_upgrade_pays_the_price_or_shows_parayok()
    {
        Menu(para: 2500);
        Assert.True(host.Click("atakyukselt"));
        Assert.Equal(new[] { "$1500", "Lv.2", "$2000" }, new[] { Text("paratext"), Text("atakleveltext"), Text("atakupgradeText") });
        Assert.Null(Obj("parayok"));
        // $1500 is below the $2000 price, so parayok opens and the save stays unchanged.
        host.Click("atakyukselt");
        Assert.NotNull(Obj("parayok"));
        Assert.Equal((1500, 2), (PlayerPrefs.GetInt("para"), PlayerPrefs.GetInt("attacklevel")));
    }

    [Fact]
    public void defense_upgrade_pays_the_price_and_gives_ten_health_a_level()
    {
        Menu(para: 1000);
        host.Click("defansyukselt");
        host.Click("defansyukselt");
        Assert.NotNull(Obj("parayok"));
        Assert.Equal(new[] { "$0", "Lv.2", "$2000" }, new[] { Text("paratext"), Text("defansleveltext"), Text("defansupgradeText") });
        host.Click("level1");
        host.Wait(0.02f);
        // Two defense levels at 10 health each give 20.
        Assert.Equal(20, Obj("canslider").GetComponent<Slider>().maxValue);
    }

    [Fact]
    public void a_finished_video_adds_1000()
    {
        Menu(para: 100);
        host.Click("video");
        Assert.Equal("$1100", Text("paratext"));
        Assert.Equal(1100, PlayerPrefs.GetInt("para"));
    }

    [Fact]
    public void delete_all_wipes_the_save_and_the_intro_starts_again()
    {
        Menu(9000, 5, 5, 7);
        host.Click("deleteall");
        Assert.Equal("intro", Engine.sceneName);
        host.Wait(3.1f);
        Assert.Equal(new[] { "$100", "Lv.1", "Lv.1" }, new[] { Text("paratext"), Text("atakleveltext"), Text("defansleveltext") });
        Assert.False(host.Click("level2"));
    }

    [Fact]
    public void a_level_button_saves_bolum_and_loads_the_level()
    {
        Menu(level: 2);
        host.Click("level2");
        Assert.Equal("Level", Engine.sceneName);
        Assert.Equal(2, PlayerPrefs.GetInt("bolum"));
    }

    [Fact]
    public void a_level_counts_in_then_sends_a_zombie_every_interval()
    {
        Level(1);
        var can = Obj("canslider").GetComponent<Slider>();
        Assert.Equal((10f, 10f), (can.value, can.maxValue));
        // The count-in is READY at about 2 s, FIRE at 4 s, and cleared at 6 s with the first
        // zombie. After that one comes every 2 s.
        host.Wait(2.05f);
        Assert.Equal("READY...", Text("starttext"));
        host.Wait(2);
        Assert.Equal("FIRE...", Text("starttext"));
        Assert.Empty(Zombies);
        host.Wait(2);
        Assert.Equal("", Text("starttext"));
        Assert.Single(Zombies);
        host.Wait(2);
        Assert.Equal(2, Zombies.Length);
        Assert.All(Zombies, z => Assert.Contains(z.transform.position.y, new[] { 2f, 0f, -2f }));
        // Zombies keeps creation order, and the older zombie has walked further left.
        Assert.True(Zombies[0].transform.position.x < Zombies[1].transform.position.x);
    }

    [Fact]
    public void a_bullet_flies_to_the_pointer_and_takes_attacklevel_health()
    {
        Level(3, attack: 4);
        // 6.1 s is enough for exactly one zombie to appear.
        host.Wait(6.1f);
        var z = Zombies.Single();
        Input.mousePosition = Camera.main.WorldToScreenPoint(z.transform.position);
        Input.Set(KeyCode.Mouse0, true);
        host.Wait(0.02f);
        Input.Set(KeyCode.Mouse0, false);
        Assert.NotNull(Obj("fire1"));
        host.Wait(1.5f);
        // Attack level 4 takes 4 of the zombie's health.
        Assert.Equal(z.canSlider.maxValue - 4, z.can);
        Shoot(() => !z.enabled);
        Assert.Equal(1, gamemanager.olendusmansayisi);
        var x = z.transform.position.x;
        // A dead zombie stands still and is removed about 5 s after dying.
        host.Wait(4.9f);
        Assert.Equal(x, z.transform.position.x);
        host.Wait(0.2f);
        Assert.DoesNotContain(z.gameObject, Engine.objects);
    }

    [Fact]
    public void zombies_reaching_the_soldier_cost_bolum_health_until_the_mission_fails()
    {
        Level(5, para: 50);
        var can = Obj("canslider").GetComponent<Slider>();
        WaitUntil(() => can.value < 10);
        // At level 5, one zombie reaching the soldier takes 5 of the 10 health, and a second one
        // ends the mission.
        Assert.Equal(5, can.value);
        Assert.Equal(1, gamemanager.olendusmansayisi);
        Assert.Equal(1, Count("kan1(Clone)") + Count("kan2(Clone)"));
        WaitUntil(() => Obj("finaluyari") != null);
        Assert.Equal(0, can.value);
        // The starting 50 plus the $500 shown for the failed mission gives 550.
        Assert.Equal(550, PlayerPrefs.GetInt("para"));
        Assert.Null(Obj("final"));
        host.Wait(2.05f);
        Assert.Equal(new[] { "mission failed", "$500" }, new[] { Text("finalbasliktext"), Text("kazanilanparatext") });
    }

    [Fact]
    public void winning_pays_1000_a_level_and_unlocks_the_next()
    {
        Level(2, para: 50);
        Shoot(() => !gamemanager.oyunaktif);
        // Winning level 2 pays 2000, which on top of 50 gives 2050, and unlocks level 3.
        Assert.Equal(2050, PlayerPrefs.GetInt("para"));
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        host.Wait(2.05f);
        Assert.Equal(new[] { "mission completed", "$2000" }, new[] { Text("finalbasliktext"), Text("kazanilanparatext") });
    }

    [Fact]
    public void special_attacks_hurt_zombies_and_start_their_cooldowns()
    {
        Level(3);
        // Zombies appear at about 6, 8 and 10 s, so three are walking. Thunder's box covers them
        // all, and one frame kills them.
        host.Wait(10.1f);
        Assert.Equal(3, Zombies.Length);
        host.Click("thunderaktif");
        host.Wait(0.02f);
        Assert.Equal(3, gamemanager.olendusmansayisi);
        Assert.Equal("19", Text("thundertext"));
        // The thunderaktif button is hidden during its cooldown, so Click finds nothing.
        Assert.False(host.Click("thunderaktif"));
        host.Wait(2);
        var z = Zombies.Single();
        host.Click("mermiaktif");
        host.Wait(1.5f);
        Assert.Equal(z.canSlider.maxValue - 1, z.can);
        host.Click("wolfaktif");
        Assert.Equal(1, Count("wolf(Clone)"));
        host.Wait(0.7f);
        Assert.Equal(2, Count("wolf(Clone)"));
        host.Wait(3);
        Assert.True(gamemanager.olendusmansayisi > 3);
        Assert.NotNull(Obj("wolfpasif"));
    }

    [Fact]
    public void the_menu_button_shows_the_new_money_and_levels()
    {
        Level(5, para: 50);
        WaitUntil(() => Obj("final") != null);
        host.Click("menu");
        host.Wait(0.02f);
        Assert.Equal("Menu", Engine.sceneName);
        Assert.Equal("$550", Text("paratext"));
        Assert.Equal("5", Text("level5text"));
    }

    [Fact]
    public void zombie_health_is_bolum_squared_up_to_9_then_bolum_times_10_and_doubled_when_slow()
    {
        // Level 3 gives 3 × 3 = 9 health and level 10 gives 10 × 10 = 100; slow zombies get twice
        // that.
        foreach (var (bolum, can) in new[] { (3, 9f), (10, 100f) })
        {
            Level(bolum);
            var zm = Obj("zombimanager").GetComponent<zombimanager>();
            // Taking copies straight from the templates skips the spawn wait; the next frame runs
            // their Start.
            var normal = UnityEngine.Object.Instantiate(zm.zombi[0]).GetComponent<enemy_kontrol>();
            var yavas = UnityEngine.Object.Instantiate(zm.zombi[1]).GetComponent<enemy_kontrol>();
            host.Wait(0.02f);
            Assert.Equal((can, can * 2), (normal.can, yavas.can));
            Assert.Equal(can, normal.canSlider.maxValue);
        }
    }

    [Fact]
    public void a_cooldown_counts_down_each_second_to_ready()
    {
        Level(1);
        host.Click("mermiaktif");
        Assert.Null(Obj("mermiaktif"));
        // The text counts 14 down to 0, one number per second, and then clears when the button
        // returns.
        for (int k = 14; k >= 0; k--)
        {
            Assert.Equal("" + k, Text("mermitext"));
            host.Wait(1);
        }
        Assert.Equal("", Text("mermitext"));
        Assert.True(host.Click("mermiaktif"));
    }

    [Fact]
    public void winning_a_replayed_level_does_not_unlock_another()
    {
        Level(1, para: 0, level: 3);
        Game.playerWin();
        Game.playerWin();
        // Two wins pay once, 1000 for level 1, and level stays 3 because level 1 is below it.
        Assert.Equal((1000, 3), (PlayerPrefs.GetInt("para"), PlayerPrefs.GetInt("level")));
    }

    [Fact]
    public void a_dead_zombie_that_is_hit_again_counts_once()
    {
        Level(1);
        var z = UnityEngine.Object.Instantiate(Obj("zombimanager").GetComponent<zombimanager>().zombi[0]).GetComponent<enemy_kontrol>();
        host.Wait(0.02f);
        z.enemyCandus(1);
        z.enemyCandus(1);
        z.die();
        // Repeated hits and an extra die call add only one kill.
        Assert.Equal(1, gamemanager.olendusmansayisi);
    }
}
