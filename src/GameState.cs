/// <summary>
/// Game phases; LevelLoader stores one in GameManager after each scene load.
/// </summary>
public enum GameState
{
    Start,
    Battle,
    Item,
    Inventory,
    Death
}
