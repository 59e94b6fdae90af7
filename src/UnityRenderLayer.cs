using UnityEngine;

/// <summary>
/// Draws a layer of quads in one mesh. The game fills the MX arrays each frame; EndDrawing copies
/// them into the smallest preallocated size that fits.
/// </summary>
public class UnityRenderLayer: MonoBehaviour {


	// at any given time, the mesh we use will be one of these arrays, according to the limit
	public Material material;
	protected MeshFilter meshFilter;
	protected MeshRenderer meshRenderer;
	public Mesh mesh;
	public Vector3[] b_vertices;
	public Vector2[] b_UVs;
	public Color[] b_colors;
	public int[] b_triIndices;

	public bool meshReset = false;

	public int X_QUADS_MIN = 256;
	public int X_QUADS_STEP = 64;
	public int X_STEPS = 40;
	
	// only changes once, when the lower limit of the layer is reached
	int[] XnumQuads;
	Vector3[][] Xvertices;
	Vector2[][] XUVs;
	Color[][] Xcolors;
	int[][] XtriIndices;

	// here we will store the maximum limit of quads which may be displayed in this layer at any instant
	public int MXnumQuads;
	public Vector3[] MXvertices;
	public Vector2[] MXUVs;
	public Color[] MXcolors;

	public void InitRenderLayer(int queue)
	{
		gameObject.AddComponent ("MeshFilter");
		gameObject.AddComponent ("MeshRenderer");
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		meshRenderer = (MeshRenderer)GetComponent (typeof(MeshRenderer));
		renderer.material = material;
		// The layer index becomes the render queue, so layers draw in array order.
		renderer.material.renderQueue = queue;

		mesh = meshFilter.mesh;
		
		InitXArrays ();  // initializes arrays that will be used by different layers.

		InitializeMeshArrays ();
	}
	
	public void InitializeMeshArrays()
	{
		// Assign built info into mesh arrays
		mesh.vertices = b_vertices;
		mesh.uv = b_UVs;
		mesh.colors = b_colors;
		mesh.triangles = b_triIndices;
	}	
	
	public void InitXArrays()  // initializes arrays that will be used by different layers.
	{
		XnumQuads = new int[X_STEPS];
		Xvertices = new Vector3[X_STEPS][];
		XUVs = new Vector2[X_STEPS][];
		Xcolors = new Color[X_STEPS][];
		XtriIndices = new int[X_STEPS][];

		for (int i = 0; i < X_STEPS; i++) {
			// With the defaults, sizes run from 256 to 256 + 39*64 = 2752 quads.
			int numQuads = X_QUADS_MIN + (i*X_QUADS_STEP);
			XnumQuads[i] = numQuads;
			Xvertices[i] = new Vector3[numQuads*4];
			XUVs[i] = new Vector2[numQuads*4];
			Xcolors[i] = new Color[numQuads*4];
			XtriIndices[i] = new int[numQuads*6];
		}

		for (int j = 0; j < X_STEPS; j++) {
			int size = X_QUADS_MIN + (j*X_QUADS_STEP);
			for (int i = 0; i < size; i++) {
				// Each quad is two triangles over vertices 0,1,3 and 3,1,2.
				XtriIndices[j][(i * 6) + 0] = (i * 4);
				XtriIndices[j][(i * 6) + 1] = (i * 4) + 1;
				XtriIndices[j][(i * 6) + 2] = (i * 4) + 3;
				XtriIndices[j][(i * 6) + 3] = (i * 4) + 3;
				XtriIndices[j][(i * 6) + 4] = (i * 4) + 1;
				XtriIndices[j][(i * 6) + 5] = (i * 4) + 2;
			}
		}

		MXnumQuads = X_QUADS_MIN + ((X_STEPS - 1) * X_QUADS_STEP);
		MXvertices = new Vector3[MXnumQuads*4];
		MXUVs = new Vector2[MXnumQuads*4];
		MXcolors = new Color[MXnumQuads*4];

		prevXSteps = 0;
		meshReset = true;

		// default index to the minimum step size array.  it probably will not use it, but this is to be safe.
		b_vertices = Xvertices [0];
		b_UVs = XUVs [0];
		b_colors = Xcolors [0];
		b_triIndices = XtriIndices [0];
	}

	public int numTotalQuads;
	public int quadIndex;
	public int prevXSteps;

	public void EndDrawing(int qI)
	{
		quadIndex = qI;
		int index = 0;  // this index is in terms of steps.  it will either be a minimum limit, or a stepped value
		if (quadIndex > X_QUADS_MIN) {  // if we are past the minimum limit
			// Rounds up to the next step: 300 quads give (300-256+63)/64 = 1, which is 320 quads.
			// Counts above 2752 are capped, and extra quads are dropped.
			index = (quadIndex - X_QUADS_MIN + (X_QUADS_STEP - 1)) / X_QUADS_STEP;  //this gets teh step index
			if (index >= X_STEPS) {  // this reaches the maximum step if the number of quads the game tries to draw is too much
				index = X_STEPS-1;
			}
		}

		numTotalQuads = X_QUADS_MIN + (index*X_QUADS_STEP);

		// Collapses unused quads up to the chosen size to zero area so the previous frame's
		// leftovers are not drawn.
		ZeroOutQuads ();

		// this copies the quads that exist from the main array to the smaller layer limiting array
		System.Array.Copy(MXvertices, Xvertices[index], numTotalQuads*4);
		System.Array.Copy(MXUVs, XUVs[index], numTotalQuads*4);
		System.Array.Copy(MXcolors, Xcolors[index], numTotalQuads*4);
			
		// this is so when the mesh is built in the end, it will use the proper amount of quads
		b_vertices = Xvertices[index];
		b_UVs = XUVs[index];
		b_colors = Xcolors[index];
		b_triIndices = XtriIndices [index];

		// The mesh is rebuilt only when the size step changes; otherwise the triangles are kept.
		if (prevXSteps != index) {
			meshReset = true;
		} else {
			meshReset = false;
		}
		// sets the index in steps to be the prev step since this is the frame that is supposed to use the current index
		prevXSteps = index;

	}

	public void ZeroOutQuads()  // after quads are drawn, all ohtehr quads need to be set to be blank
	{
		int v = 0;
		for (int i = quadIndex; i < numTotalQuads; i++) {
			v = i * 4;
			MXvertices[v].x = 0;
			MXvertices[v+1].x = 0;
			MXvertices[v+2].x = 0;
			MXvertices[v+3].x = 0;
			
			MXvertices[v].y = 0;
			MXvertices[v+1].y = 0;
			MXvertices[v+2].y = 0;
			MXvertices[v+3].y = 0;
		}
	}

	public void DrawFinal() {
		if (meshReset) {
			// Clear is needed before assigning arrays of a different length than the existing
			// triangles.
			mesh.Clear ();  // everything has to reset for array size change
		}
		
		mesh.vertices = b_vertices;
		mesh.uv = b_UVs;
		mesh.colors = b_colors;

		if (meshReset) 
		{
			mesh.triangles = b_triIndices;
		}
	}
}
