/*
 * Creates, imports, exports and hand-sculpts a Unity terrain, and textures it by slope. setMode
 * picks the job: create builds a flat terrain centred on its spawn point, import rebuilds heights
 * from a compact text string, and export turns the heights into that string. In create mode,
 * Update places a brush projector at the mouse hit and, while Fire1 is held, raises (or with Shift
 * lowers) a round patch of heights, then retextures that area. textureTerrain splits two splat
 * layers by steepness through textureCurve. The static deforming flag is cleared every frame and
 * set only in frames where a stroke is applied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TerrainDeform : MonoBehaviour {
	public Mode mode;
	public string importData = "";
	
	public TerrainData initTerrainAsset;
	public GameObject terrainObject;
	private TerrainData tData;
	
	private ForgeGUI fgui;
	private ForgeCam fcam;
	 
	/// <summary>
	/// Static, and reset both in Awake and at the start of every Update, so readers see true only
	/// during a frame that changed heights.
	/// </summary>
	[System.NonSerialized]
	public static bool deforming = false;
	 
	private GameObject brushProj;
	private Projector projectorObject;
	 
	private float[,] ht;
	 
	public AnimationCurve textureCurve;
	public AnimationCurve sandCurve;
	 
	public void Awake () {
		deforming = false;
		brushProj = GameObject.Find ("/TerrainBrush");
		// The brush projector is found by scene path; if /TerrainBrush is absent, both brush
		// fields stay null.
		if (brushProj) projectorObject = brushProj.GetComponent (typeof(Projector)) as Projector;
	}
	
	/// <summary>
	/// Only "create" returns the new terrain; "export", "import" and any other string return null.
	/// </summary>
	public GameObject setMode (string smode) {
		if (smode == "export") {
			mode = Mode.Export;
			exportTerrain();
		}
		else if (smode == "import") {
			mode = Mode.Import;
			importTerrain (importData);
			// importTerrain sets terrainObject and tData, which this texturing call needs.
			StartCoroutine (textureTerrain (terrainObject.transform.position, tData.size.x, tData.size.z));
		}
		else if (smode == "create") {
			mode = Mode.Create;
			terrainObject = Terrain.CreateTerrainGameObject(initTerrainAsset);
			tData = terrainObject.GetComponent<Terrain>().terrainData;
			// Shifting by half the size centres the terrain on its spawn x/z, e.g. a 1000-unit
			// terrain created at the origin spans -500 to 500.
			terrainObject.transform.position -= new Vector3 (tData.size.x/2, 0, tData.size.z/2);
			terrainObject.layer = 15;
			flattenTerrain();
			StartCoroutine (textureTerrain (terrainObject.transform.position, tData.size.x, tData.size.z));
			
			return terrainObject;
		}
		
		return null;
	}
	
	/// <summary>
	/// Zeroes every height sample, keeps the array in ht and sets the first splat texture to the
	/// currently selected ForgeGUI entry. tData and terrainObject must already be set.
	/// </summary>
	public void flattenTerrain () {
		int width = tData.heightmapWidth;
		int height = tData.heightmapHeight;
		float[,] heights = tData.GetHeights(0,0,width,height);
	 
	 	for (int i = 0; i < width; i++)
	 		for (int j = 0; j < height; j++)
	 			heights[i,j] = 0;
	 	
	 	tData.SetHeights(0, 0, heights);
	 	ht = heights;
	 	
	 	SplatPrototype[] sp = tData.splatPrototypes;
	 	ForgeGUI fgui = Camera.main.gameObject.GetComponent<ForgeGUI>();
	 	sp[0].texture = fgui.chairlist[fgui.chairvar] as Texture2D;
	 	tData.splatPrototypes = sp;
	 	
	 	// Flush and RefreshPrototypes make the new heights and splat texture show on the live
	 	// terrain.
	 	terrainObject.GetComponent<Terrain>().Flush();
	 	tData.RefreshPrototypes();
	 }
	
	public void Update () {
		// Cleared first, so the flag stays false unless the stroke branch below runs this frame.
		deforming = false;

		if (mode==Mode.Create) {
			Terrain terr = terrainObject.GetComponent<Terrain>();
			// Releasing Fire1 retextures the whole terrain, whereas each stroke frame retextures
			// only a patch.
			if (Input.GetButtonUp ("Fire1")) StartCoroutine (textureTerrain (terrainObject.transform.position, terr.terrainData.size.x, terr.terrainData.size.z));
			
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			float brushSize = ForgeCam.brushSize;
			
			// sizeV turns the brush size from heightmap samples into world units: e.g. brush 20 on
			// a 1000-unit, 513-sample terrain gives about 39 units in x, with z stretched by 1.5.
			float v0 = brushSize * (terr.terrainData.size.x/terr.terrainData.heightmapWidth);
			float v1 = 0;
			float v2 = brushSize * (terr.terrainData.size.z/terr.terrainData.heightmapHeight) * 1.5f;
			
			Vector3 sizeV = new Vector3(v0, v1, v2);
	
			float velocity = 0.01f;
			
		 	// Setup ray
		 	if (Physics.Raycast(Camera.main.transform.position, ray.direction, out hit) && ForgeCam.index == 0) {
		 		// The projector shows only while the ray hits something and ForgeCam.index is 0.
		 		if (projectorObject.enabled == false) projectorObject.enabled = true;
		 		
		 		brushProj.transform.position = new Vector3(hit.point.x, 700, 
		 		hit.point.z);
		 		// Projector size is ten times the brush size (50*b/5), e.g. brush 20 gives 200.
		 		if (projectorObject.orthographicSize != 50*brushSize/5) projectorObject.orthographicSize = 50*brushSize/5;
		 		
			 	// A stroke needs Fire1 held, no camera drag, gizmo or open menu, and a hit on this
			 	// terrain itself.
			 	if (Input.GetButton("Fire1") && !ForgeCam.isDragging && !ForgeCam.isUsingGizmo && !ForgeGUI.showMenu && hit.transform.gameObject == terrainObject) {
			 		deforming = true;
			 		
			 		// Get position of the hit on terrain
			 		Vector3 pos = hit.point - terr.gameObject.transform.position;
			 		
			 		Vector3 terrainRelativePos = new Vector3();
			 		
			 		int hMapWidth = tData.heightmapWidth;
			 		int hMapHeight = tData.heightmapHeight;
			 		
			 		terrainRelativePos.x = pos.x / terr.terrainData.size.x;
					terrainRelativePos.y = pos.y / terr.terrainData.size.y;
					terrainRelativePos.z = pos.z / terr.terrainData.size.z;
			
					// terrainHeight holds the sample index along x and terrainWidth the index
					// along z.
					int terrainHeight 			= (int)(terrainRelativePos.x * hMapWidth);
					int terrainWidth 				= (int)(terrainRelativePos.z * hMapHeight);
					
					// The patch is brushSize square and starts res samples before the hit. Its
					// start is clamped to at least 1 and to where the patch still fits, and
					// SetHeights uses the same clamped start so the read and the write line up.
					int res = (int)(brushSize/2);
					float[,] heights = terr.terrainData.GetHeights((int)Mathf.Clamp(terrainHeight-res, 1, hMapWidth-brushSize-2),
				(int)Mathf.Clamp(terrainWidth-res, 1, hMapHeight-brushSize-2),(int)brushSize,(int)brushSize);
					
					for (int i = 0; i < brushSize; i ++) {
			        	for (int j = 0; j < brushSize; j ++) {
				        
							// Get the distance from the center
							float distanceX = (i - brushSize/2)/(hMapWidth/hMapWidth);
							float distanceZ = (j - brushSize/2)/(hMapHeight/hMapHeight);
							float distance = Mathf.Abs(Mathf.Sqrt(distanceX * distanceX + distanceZ * distanceZ));
					
							// Samples within radius brushSize/2 change. Inside a third of the
							// brush they get full strength, and beyond it the strength falls off
							// linearly: for brush 20, distance 5 gives 1 and distance 8 gives
							// (10-8)/10 = 0.2.
							if (distance<brushSize/2) {
								// Get the brushvalue
								float brushValue = ((brushSize/2) - ((distance >= (brushSize/3))? distance : 0)) / (brushSize/2);
								brushValue = Mathf.Clamp(brushValue, 0, 1);
							
								// Apply it to our heightmap 
					  			heights[i,j] = Mathf.Clamp(heights[i,j] + velocity * brushValue * 
					  		(!(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) ? 1 : -1), 0, 1);
					  		}	
					  	}
					}
					terr.terrainData.SetHeights((int)Mathf.Clamp(terrainHeight-res, 1, hMapWidth-brushSize-2)
					,(int)Mathf.Clamp(terrainWidth-res, 1, hMapHeight-brushSize-2), heights);
					
					// Retextures a box twice sizeV wide that starts half sizeV before the hit
					// point.
					Vector3 sTerrainPos = new Vector3(hit.point.x - sizeV.x/2, 0, hit.point.z - sizeV.z/2);
    				StartCoroutine (textureTerrain (sTerrainPos, sizeV.x*2, sizeV.z*2));
				}
			}
			else {
				if (projectorObject.enabled == true) projectorObject.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Builds a fresh terrain raised to y 100.5, centres it as create does, and fills its heights
	/// from the string export produces.
	/// </summary>
	public void importTerrain (string data) {
		terrainObject = Terrain.CreateTerrainGameObject(initTerrainAsset);
		Vector3 terrainPos = terrainObject.transform.position;
		terrainPos.y = 100.5f;
		terrainObject.transform.position = terrainPos;
		tData = terrainObject.GetComponent<Terrain>().terrainData;			//get the terrainData
		terrainObject.transform.position -= new Vector3 (tData.size.x/2, 0, tData.size.z/2);
		int width = tData.heightmapWidth;
		int height = tData.heightmapHeight;
		float[,] heights = tData.GetHeights(0,0,width,height);
		
		// Tokens are separated by @. "zN" expands to N zeros, a token with "." becomes 1.0, and
		// any other token is the digits after "0.": e.g. "z2@5@1." gives 0, 0, 0.5, 1.0.
		string[] datas = data.Split ("@"[0]);
		List<string> arr = new List<string>();
		
		for (int i=0; i < datas.Length; i++) {			//parsing the data
			if (datas[i].Contains("z")) {
				int zcount = int.Parse(datas[i].Replace("z",""));
				for (int j=0; j<zcount; j++) arr.Add("0");
			}														//for when the parser parses a single 1.0 (the parser sees it as "1." instead of "1.0")
			else if (datas[i].Contains(".")) arr.Add ("1.0");
			else arr.Add ("0."+datas[i]);
		}
		datas = arr.ToArray();					//convert the array back to a string[]
		
		int pos = 0;
		// Fills samples in the same order export writes them. There must be at least width*height
		// values, or the indexing fails.
		for (int j=0; j<width; j++) {
			for (int k=0; k<height; k++) {
				heights[j,k] = float.Parse(datas[pos], System.Globalization.CultureInfo.InvariantCulture);
				pos++;
			}
		}
		
		tData.SetHeights(0, 0, heights);
		SplatPrototype[] sp = tData.splatPrototypes;
		// The first splat texture is taken from the /Plane object's material.
		sp[0].texture = (GameObject.Find ("/Plane").renderer.material.GetTexture ("_MainTex") as Texture2D);
		tData.splatPrototypes = sp;
		terrainObject.GetComponent<Terrain>().Flush();
		tData.RefreshPrototypes();
		
		// Outside Forge_Scene the component disables itself so Update stops; inside it, the
		// imported terrain becomes editable in Create mode.
		if (Application.loadedLevelName != "Forge_Scene") enabled = false;
		else mode = Mode.Create;
	}
	
	/// <summary>
	/// Walks the heights in import's order, rounds each to 4 decimals and run-length encodes zero
	/// runs: e.g. heights 0, 0, 0.5, 1 become "z2@5@1.".
	/// </summary>
	public string exportTerrain () {
		int width = tData.heightmapWidth;
		int height = tData.heightmapHeight;
		float[,] heights = tData.GetHeights(0,0,width,height);
		
		string data = "";
		int zcount = 0;
		for (int x=0; x < width; x++) {
	 		for (int y=0; y < height; y++) {
	 			if (heights[x,y] == 0) zcount++;
	 			else {
	 				if (zcount>0) {
	 					data += (((data!="")? "@" : "") + "z" + zcount);
	 					zcount = 0;
	 				}
	 				float heightValue = (Mathf.Round (heights[x,y]*10000))/10000;
	 				// 1 is written as "1." so import can tell it apart by its dot; other values
	 				// drop their leading "0.".
	 				data += (((data!="")? "@" : "") + ((heightValue==1)? "1." : heightValue.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace("0.","")));
	 			}
	 		}
	 	}
	 	// A trailing run of zeros is flushed here, since the loop writes a run only when a
	 	// non-zero follows it.
	 	if (zcount > 0) {
	 		data += (((data!="")? "@" : "") + "z" + zcount);
			zcount = 0;
		}
	 	return data;
	}
	
	/// <summary>
	/// Divides the offset from the terrain argument's position by terrainObject's size, giving 0..1
	/// for points on the terrain.
	/// </summary>
	public Vector3 GetNormalizedPositionRelativeToTerrain(Vector3 pos, Terrain terrain) {
		Terrain tData = terrainObject.GetComponent<Terrain>();
		Vector3 np = pos - terrain.gameObject.transform.position;
		Vector3 coord = new Vector3();
		
		coord.x = np.x / tData.terrainData.size.x;
		coord.y = np.y / tData.terrainData.size.y;
		coord.z = np.z / tData.terrainData.size.z;
		return coord;
	}
	
	/// <summary>
	/// Scales the normalized x and z to sample counts; y stays 0.
	/// </summary>
	public Vector3 GetRelativeTerrainPositionFromPos(Vector3 pos, Terrain terrain, int mapWidth, int mapHeight) {
		Vector3 coord = GetNormalizedPositionRelativeToTerrain(pos, terrain);
		Vector3 posit = new Vector3();
		
		posit.x = coord.x * mapWidth;
		posit.z = coord.z * mapHeight;
		return posit;
	}

	//*** Texturing
	public IEnumerator textureTerrain (Vector3 startPos, float sizeX, float sizeZ) {
	
	Terrain terr = terrainObject.GetComponent<Terrain>();
	TerrainData tData = terr.terrainData;
	
	// Clamps the start so the region fits inside the terrain, e.g. a 1000-unit terrain at x 0 with
	// sizeX 100 keeps start x within 0..900.
	startPos = new Vector3 (Mathf.Clamp(startPos.x, 
	terr.gameObject.transform.position.x, terr.gameObject.transform.position.x + tData.size.x-sizeX),
	0,
	Mathf.Clamp(startPos.z, terr.gameObject.transform.position.z, 
	terr.gameObject.transform.position.z + tData.size.z-sizeZ));
	
	// Get the normalized terrain coordinate that
	// corresponds to the the point.
	Vector3 normSize = new Vector3(tData.alphamapWidth / tData.size.x, 0, tData.alphamapHeight / tData.size.z);
	Vector3 normCoor = GetRelativeTerrainPositionFromPos (startPos, terr, tData.alphamapWidth, tData.alphamapHeight);
	Vector3 normTerrainCoor = GetNormalizedPositionRelativeToTerrain (startPos - new Vector3 (1000, 0, 1000), terr);
	
	// The alphas array is indexed [z, x, layer] over the region's samples.
	float[,,] alphas = terr.terrainData.GetAlphamaps ((int)normCoor.x, (int)normCoor.z, (int)(normSize.x*sizeX), (int)(normSize.z*sizeZ));
	
	int yC = 0;
	int i = 0;
	while (i < normSize.z*sizeZ-1) {
		int j = 0;
		while (j < normSize.x*sizeX-1) {
			Vector3 normPos = GetNormalizedPositionRelativeToTerrain (new Vector3 (j/normSize.x, 0, i/normSize.z), terr) + normTerrainCoor;
			
			// Get the steepness value at the normalized coordinate.
			float s = tData.GetSteepness (normPos.x, normPos.z);
			
			// Steepness is given as an angle, 0..90 degrees.
			float e = textureCurve.Evaluate (s);
			
			// The two layers get 1-e and e, so their weights sum to 1 whenever the curve output is
			// within 0..1.
			alphas[i, j, 0] = Mathf.Clamp (1-(e), 0, 1);
			alphas[i, j, 1] = Mathf.Clamp (e, 0, 1);
			
			yC++;
			// In Forge_Scene the coroutine pauses every 15 samples, spreading the work over
			// frames; in other scenes it finishes in one frame.
			if (Application.loadedLevelName == "Forge_Scene" && yC%15==0) yield return null;
			j++;
		}
		i++;
	}
	// Written back at the same sample origin the patch was read from.
	terr.terrainData.SetAlphamaps ((int)normCoor.x, (int)normCoor.z , alphas);
	terr.Flush();
	
	}
}
