/// <summary>
/// Groups the enumerations used by the level code: PrefabEnum names each object a level can spawn,
/// and WorldEnum names the worlds a level can belong to.
/// </summary>
public class GameEnum
{
    /// <summary>
    /// Each member name is also a prefab file name, because LevelLoader loads the resource
    /// "Prefabs/" plus the member name, so renaming a member means renaming its prefab too.
    /// </summary>
    public enum PrefabEnum
    {
        CoinItem,
        CheckpointItem1,
        CheckpointItem2,
        MineItem,
        GunItem,
        GasItem,
        BoosterItem,
        HealthItem,
        MagnetItem,
        RandomizerItem,
        ShapeshifterItem,
        ShieldItem,
        SeaFloor,
        CoralItem,
        Rock,
        Cliff,
        CliffGreen,
        PlayerSpawnPoint,
        GoalItem,
        WaterLevel,
        Lights,
        GroundCollider,
        CliffRed,
        MultiplierItem,
        TutorialItem1,
        TutorialItem2,
        TutorialItem3,
        TutorialItem4,
        TutorialItem5,
        TutorialItem6,
        TutorialItem7,
        TutorialItem8,
        TutorialItem9,
        TutorialItem10,
        TutorialItem11,
        TutorialItem12,
        TutorialItem13,
        TutorialItem14,
        TutorialItem15,
        TutorialItem16,
        TutorialItem17
    }

    public enum WorldEnum
    {
        World1,
        World2,
        World3,
        World4,
        World5
    }
}
