// Stand-in for Unity's UnityEngine.Terrain, TerrainData and TreeInstance (engine stand-in; not Unity's
// code): a flat terrain at its object's height, of the engine's default size, with the trees it is given.
namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        // The first terrain of the loaded scenes.
        public static Terrain activeTerrain => FindObjectOfType<Terrain>();

        public TerrainData terrainData { get; } = new TerrainData();

        // No details are drawn here.
        public float detailObjectDensity { set { } }

        // The ground's height above the terrain's object: flat here.
        public float SampleHeight(Vector3 worldPosition) => 0f;
    }

    public class TerrainData : Object
    {
        /// <summary>
        /// Read-only here; Unity's TerrainData.size can also be set.
        /// </summary>
        public Vector3 size => new Vector3(1000f, 600f, 1000f);

        public TreeInstance[] treeInstances { get; set; } = new TreeInstance[0];

        public int treeInstanceCount => treeInstances.Length;
    }

    // A tree of the terrain; position is in [0, 1] of the terrain's size.
    public struct TreeInstance
    {
        public Vector3 position;
        public float heightScale;
    }
}
