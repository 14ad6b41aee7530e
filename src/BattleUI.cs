/*
 * Mirrors battle values onto the battle screen: player health, shield and soap bars, the enemy
 * health bar, and three skill buttons with their names, backgrounds and costs. Each Change method
 * takes raw integers and sets a slider fraction and, for some, a current/max label, so callers
 * push new values after each change. Start fills the item grid from PlayerManager's items.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BattleUI : MonoBehaviour
{
    [Header("Player Bars")]

    //stats
    [SerializeField] private Slider playerHealthSlider;
    [SerializeField] private TMP_Text healthText;

    [SerializeField] private Slider playerShieldSlider;
    [SerializeField] private Image shieldOverlay;

    [SerializeField] private Slider playerSoapSlider;
    [SerializeField] private TMP_Text soapText;

    [Header("Enemy Bar")]
    [SerializeField] private Slider enemyHealthSlider;
    [SerializeField] private TMP_Text enemyHealthText;

    //move buttons
    [SerializeField] private Button skill1Button;
    [SerializeField] private TMP_Text skill1Text;
    [SerializeField] private TMP_Text skill1CostText;

    [SerializeField] private Button skill2Button;
    [SerializeField] private TMP_Text skill2Text;
    [SerializeField] private TMP_Text skill2CostText;

    [SerializeField] private Button skill3Button;
    [SerializeField] private TMP_Text skill3Text;
    [SerializeField] private TMP_Text skill3CostText;

    //item bubble prefab, holder
    [SerializeField] private Transform itemHolder;
    [SerializeField] private Transform itemBubble;
    [SerializeField] private GameObject gridItemPrefab;

    //Start is called before the first frame update
    private void Start()
    {

        //deactive item if the player has no items.
        if(PlayerManager.Instance.Items.Count == 0)
        {
            itemBubble.gameObject.SetActive(false);
        }

        foreach (BubblyItem item in PlayerManager.Instance.Items)
        {
            // Creates one grid entry per held item as a child of itemHolder and gives it that
            // item's icon.
            BattleGridItem gridItem = Instantiate(gridItemPrefab, itemHolder).GetComponent<BattleGridItem>();
            gridItem.SetImage(item.ItemIcon);
        }
    }

    #region health_bars
    public void ChangePlayerHealth(int currentHealth, int maxHealth)
    {
        // The value is cast to float before dividing so integer division does not floor the
        // fraction; for example, 30 of 100 gives 0.3 instead of 0.
        playerHealthSlider.value = (float)currentHealth / maxHealth;
    }

    public void ChangePlayerShield(int currentShield, int maxHealth)
    {
        // Shield is measured against max health rather than a separate max shield, so 20 shield
        // with 100 max health fills the bar to 0.2.
        playerShieldSlider.value = (float)currentShield / maxHealth;

        // The overlay shows only while some shield remains; a shield of zero or less hides it.
        if (currentShield <= 0) shieldOverlay.gameObject.SetActive(false);
        else shieldOverlay.gameObject.SetActive(true);
    }

    public void ChangeEffectiveHealthText(int currentHealth, int currentShield, int maxHealth)
    {
        // Shows health plus shield as one total. For example, 80 health and 20 shield gives
        // 100/100 with the total in a rich-text color, while with no shield only the plain sum is
        // shown.
        healthText.text = currentShield > 0 ? $"<color=#5adbfa>{currentHealth + currentShield}<color=white>/{maxHealth}" : $"{currentHealth + currentShield}/{maxHealth}";
    }

    public void ChangeEnemyHealth(int currentHealth, int maxHealth)
    {
        enemyHealthSlider.value = (float)currentHealth / maxHealth;
        enemyHealthText.text = $"{currentHealth}/{maxHealth}";
    }
    #endregion

    #region skill_buttons
    public void InitializeSkills(BubbleSkill skill1, BubbleSkill skill2, BubbleSkill skill3)
    {
        skill1Text.text = skill1.SkillName;
        skill2Text.text = skill2.SkillName;
        skill3Text.text = skill3.SkillName;

        skill1Button.image.sprite = skill1.SkillBackground;
        skill2Button.image.sprite = skill2.SkillBackground;
        skill3Button.image.sprite = skill3.SkillBackground;
        
        skill1CostText.text = skill1.SkillCost.ToString();
        skill2CostText.text = skill2.SkillCost.ToString();
        skill3CostText.text = skill3.SkillCost.ToString();
    }

    //update soap slider and text for cost
    public void ChangePlayerSoap(int currentSoap, int maxSoap)
    {
        playerSoapSlider.value = (float)currentSoap / maxSoap;

        soapText.text = $"{currentSoap}/{maxSoap}";
    }

    //for player turns
    public void ChangeSkillButtonsState(bool state)
    {
        skill1Button.interactable = state;
        skill2Button.interactable = state;
        skill3Button.interactable = state;
    }

    //skill button state.
    public void ChangeSkillButtonState(int skillButtonNumber, bool state)
    {
        // Numbers other than 1, 2 or 3 match no case and leave every button unchanged.
        switch (skillButtonNumber)
        {
            case 1: skill1Button.interactable = state; break;
            case 2: skill2Button.interactable = state; break;
            case 3: skill3Button.interactable = state; break;
        }
    }
    #endregion
}
