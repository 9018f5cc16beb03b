// Stand-in for the Whirld terrain controller's data class: a terrain's alpha map and height map.
public class TerrainControllerData
{
    public float[,,] alphaMap;
    public float[,] heightMap;
}
