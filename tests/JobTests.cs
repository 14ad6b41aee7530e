/*
 * Plays the game through a Host as a player would, one scenario per test, checking both the screen
 * text that Host commands return and the singletons GameManager, BattleManager and PlayerManager.
 * A skill command returns only once its hits show on the screen, while calling CallSkill1 directly
 * leaves the test to advance time itself with Engine.Frame or Engine.RunUntilIdle. Host.Screen
 * reads the current screen without issuing a command. Parallel runs are turned off for the
 * assembly because every test reads and changes the same static Instance objects.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of ../shared/JOBS.md, played through the host's scenes and commands.</summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new JobTests for each test, so each test gets its own Host.
    /// </summary>
    private readonly Host host = new Host();

    /// <summary>Triple Shot (24) and three Bubble Shots (30) beat the stage-1 enemy's 50 health.</summary>
    private string StartAndWin()
    {
        host.Command("start");
        host.Command("skill 3");
        // Worked through: Triple Shot leaves 50 − 24 = 26 health and 9 − 6 = 3 soap, then Bubble
        // Shots at 10 damage and 0 cost bring it to 16, 6, and finally below zero.
        host.Command("skill 1");
        host.Command("skill 1");
        // The last shot's screen is the item selection screen, as WinLeadsToThreeRolledItems
        // asserts.
        return host.Command("skill 1");
    }

    [Fact]
    public void StartLoadsTheFirstBattle()
    {
        // Read before start, so the assertion below checks the loader animator that existed when
        // the command ran.
        Animator transition = GameManager.Instance.LevelLoader.transition;
        string screen = host.Command("start");

        Assert.True(transition.GetBool("Start"));
        Assert.StartsWith("== BattleScene ==\n", screen);
        Assert.Equal(GameState.Battle, GameManager.Instance.GameState);
        Assert.Equal(1, GameManager.Instance.CurrentStage);
        EnemyController enemy = BattleManager.Instance.Enemy;
        Assert.IsType<GreenYokai>(enemy);
        // The enemy is placed on the object tagged EnemyTokenPoint.
        Assert.Equal(GameObject.FindGameObjectWithTag("EnemyTokenPoint").transform.position, enemy.transform.position);
        Assert.Equal(8, enemy.Attack);
        Assert.Equal(50, enemy.MaxHealth);
        // Sliders show fractions of the maximum (100/100 and 9/9 give 1, no shield gives 0), and
        // the costs are 0, 3 and 6 soap.
        Assert.Contains("PlayerHealthSlider: 1\nHealthText: 100/100\nPlayerShieldSlider: 0\nPlayerSoapSlider: 1\nSoapText: 9/9\n"
            + "EnemyHealthSlider: 1\nEnemyHealthText: 50/50\n"
            + "Skill1Button: (SkillBackground) enabled\nSkill1Text: Bubble Shot\nSkill1CostText: 0\n"
            + "Skill2Button: (SkillBackground) enabled\nSkill2Text: Bubble Shield\nSkill2CostText: 3\n"
            + "Skill3Button: (SkillBackground) enabled\nSkill3Text: Triple Shot\nSkill3CostText: 6\n", screen);
        // With no shield and no items, neither overlay is printed.
        Assert.DoesNotContain("ShieldOverlay", screen);
        Assert.DoesNotContain("ItemBubble", screen);
    }

    [Fact]
    public void BubbleShotFliesHitsAndTheEnemyStrikesBackThroughTheShield()
    {
        host.Command("start");
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        // A 5-point shield makes the enemy's 8 attack cost 8 − 5 = 3 health, giving the 97 checked
        // below.
        player.GrantShield(5);
        player.CallSkill1();
        Engine.Frame();
        Transform token = Object.FindObjectOfType<AttackBehaviour>().transform;
        float x = token.position.x;
        // The first frame spawns the shot, and the second must move it right by at least 0.1
        // without passing 6.
        Engine.Frame();
        Assert.InRange(token.position.x, x + 0.1f, 6f);
        // Skills stay locked while the shot is in flight.
        Assert.Contains("Skill1Button: (SkillBackground) disabled", host.Screen());

        Engine.RunUntilIdle();
        string screen = host.Screen();
        // 50 − 10 from one Bubble Shot.
        Assert.Contains("EnemyHealthText: 40/50\n", screen);
        Assert.Contains("PlayerHealthSlider: 0.97\nHealthText: 97/100\nPlayerShieldSlider: 0\nPlayerSoapSlider: 1\nSoapText: 9/9\n", screen);
        // All three buttons are usable again after the enemy's turn.
        Assert.Contains("Skill1Button: (SkillBackground) enabled", screen);
        Assert.Contains("Skill2Button: (SkillBackground) enabled", screen);
        Assert.Contains("Skill3Button: (SkillBackground) enabled", screen);
    }

    [Fact]
    public void BubbleShieldShieldsThePlayer()
    {
        host.Command("start");
        string screen = host.Command("skill 2");

        // 100 health plus 17 shield prints as 117 in the shield colour, the shield slider is
        // 17/100 = 0.17, and soap is 9 − 3 = 6, with 6/9 shown as 0.67.
        Assert.Contains("HealthText: <color=#5adbfa>117<color=white>/100\nPlayerShieldSlider: 0.17\nShieldOverlay: (ShieldOverlay)\n"
            + "PlayerSoapSlider: 0.67\nSoapText: 6/9\nEnemyHealthSlider: 1\n", screen);
        // 6 soap left is exactly Triple Shot's cost, which is allowed.
        Assert.Contains("Skill3Button: (SkillBackground) enabled", screen);
    }

    [Fact]
    public void TripleShotHitsThreeTimesAndLeavesItselfDisabled()
    {
        host.Command("start");
        string screen = host.Command("skill 3");

        // 9 − 6 = 3 soap and 50 − 24 = 26 health, so 26/50 = 0.52.
        Assert.Contains("SoapText: 3/9\nEnemyHealthSlider: 0.52\nEnemyHealthText: 26/50\n", screen);
        // 3 soap is below the cost of 6.
        Assert.Contains("Skill3Button: (SkillBackground) disabled", screen);
        // A disabled button refuses with a message and changes nothing, so the screen stays
        // identical.
        Assert.Equal("The button for 'skill 3' is disabled.\n", host.Command("skill 3"));
        Assert.Equal(screen, host.Screen());
    }

    [Fact]
    public void WinLeadsToThreeRolledItems()
    {
        string screen = StartAndWin();

        Assert.True(BattleManager.Instance.Enemy.GetComponent<Animator>().GetBool("HasDied"));
        Assert.StartsWith("== ItemSelectionScene ==\n", screen);
        Assert.Equal(GameState.Item, GameManager.Instance.GameState);
        ItemSelectionMenu menu = Object.FindObjectOfType<ItemSelectionMenu>();
        // Each of the three slots is drawn from the host's ItemDatabase.ItemList, and each button
        // is labelled with its item's icon name.
        Assert.Equal(3, menu.itemSlots.Count);
        for (int slot = 0; slot < 3; slot++)
        {
            Assert.Contains(menu.itemSlots[slot], host.ItemDatabase.ItemList);
            Assert.Contains("Item" + (slot + 1) + "Button: (" + menu.itemSlots[slot].ItemIcon.name + ") enabled\n", screen);
        }
    }

    [Fact]
    public void HoveringAnItemShowsItsTooltip()
    {
        StartAndWin();
        // Slots index from 0 and commands count from 1, so slot 1 is "hover 2".
        BubblyItem item = Object.FindObjectOfType<ItemSelectionMenu>().itemSlots[1];
        string screen = host.Command("hover 2");

        TMPro.TMP_Text text = Object.FindObjectOfType<TMPro.TMP_Text>();
        // The tooltip shows the name, a blank line, then the description.
        Assert.Contains("TooltipText: " + item.ItemName + "\n\n" + item.GetDescription(), screen);
        // The tooltip's RectTransform is sized to the text's preferred size.
        Assert.Equal(text.GetPreferredValues(), Object.FindObjectOfType<RectTransform>().sizeDelta);
        // Leaving removes the tooltip from the screen.
        Assert.DoesNotContain("Tooltip", host.Command("leave 2"));
    }

    [Fact]
    public void PickingAnItemRaisesThePlayerForAHarderBattle()
    {
        StartAndWin();
        BubblyItem item = Object.FindObjectOfType<ItemSelectionMenu>().itemSlots[0];
        string screen = host.Command("pick 1");

        Assert.StartsWith("== BattleScene ==\n", screen);
        Assert.Equal(2, GameManager.Instance.CurrentStage);
        Assert.Equal(new[] { item }, PlayerManager.Instance.Items);
        PlayerController player = PlayerManager.Instance.Player;
        // The base stats are 10 attack, 100 health and 0 shield, and the picked item must raise
        // their sum.
        Assert.True(player.Attack + player.MaxHealth + player.Shield > 10 + 100 + 0);
        // The stage-2 enemy has 70 health and 10 attack, against 50 and 8 at stage 1.
        Assert.Equal(70, BattleManager.Instance.Enemy.MaxHealth);
        Assert.Equal(10, BattleManager.Instance.Enemy.Attack);
        Assert.Contains("ItemBubble: (ItemBubble)\nGridItem: (" + item.ItemIcon.name + ")\n", screen);
    }

    [Fact]
    public void LosingLeadsToTheDeathSceneAndBackToTheMenu()
    {
        host.Command("start");
        // 200 attack kills the unshielded 100-health player in one enemy turn.
        BattleManager.Instance.Enemy.Attack = 200;
        PlayerController player = PlayerManager.Instance.Player;
        player.CallSkill1();
        // Frames are stepped only until health hits 0, which stops inside the delay before the
        // scene changes.
        while (player.Health > 0)
        {
            Engine.Frame();
        }
        // The dead player can cast nothing during the death delay.
        Assert.Contains("Skill1Button: (SkillBackground) disabled", host.Screen());
        // Running until idle passes the death delay and loads the death scene.
        Engine.RunUntilIdle();
        Assert.StartsWith("== DeathScene ==\n", host.Screen());
        Assert.Equal(GameState.Death, GameManager.Instance.GameState);

        // "menu" resets the state to Start as well as loading the main menu.
        Assert.StartsWith("== MainMenu ==\n", host.Command("menu"));
        Assert.Equal(GameState.Start, GameManager.Instance.GameState);
    }

    [Fact]
    public void ExitQuits()
    {
        host.Command("exit");

        Assert.True(host.Quit);
    }
}
