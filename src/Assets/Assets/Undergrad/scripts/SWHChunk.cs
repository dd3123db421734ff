public enum ChunkConditions
{
    General = 0,
    BuildingLeft = 1,
    BuildingRight = 2,
    WaterLeft = 3,
    WaterRight = 4,
}
