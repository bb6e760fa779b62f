/*
 * Builds a procedural golf hole on a 51×51 height grid, paints a 1024×1024 texture from it, and
 * animates a separate water mesh each frame. Start creates the grid mesh and colour palettes, then
 * calls generateWorld; Space calls it again. generateWorld resets heights, raises random islands
 * and a winding fairway, and flattens the fairway. It then pushes the vertices to the mesh and
 * collider, paints the texture, fills the static height array, and places tee, hole, flag, ball
 * and camera. Every shaping method edits the shared vertices array through points that mkCircle
 * leaves in circleCoords and circleVertices.
 */
using UnityEngine;

public class BanaScript : MonoBehaviour {
	/// <summary>
	/// Terrain mesh built in Start; its vertex count (2601) bounds the height-reset and max-height
	/// loops.
	/// </summary>
	Mesh mesh;
	public GameObject oBall, oWater;
	public Texture2D tex, texH;
	public GameObject startPos, holePos, flagga, oCam;
	/// <summary>
	/// Largest vertex height from the last renderHeights; it starts at 0, so it never goes below 0.
	/// </summary>
	public static float fHighestPoint = 0;
	/// <summary>
	/// Heights sampled 10 per grid cell by renderHeights, indexed [x, z]. Only indices 1..500 are
	/// written, and negative heights are stored as 0.
	/// </summary>
	public static float[, ] fheights = new float[512, 512];
	public Vector3[] vertices;
	/// <summary>
	/// Scratch buffers filled by mkCircle from index 1 upward; each call overwrites them, so
	/// callers read them before the next mkCircle call.
	/// </summary>
	public Vector2[] circleCoords = new Vector2[1500];
	public int[] circleVertices = new int[1500];
	/// <summary>
	/// Each palette holds 100 colours, one 10×10 pixel block for tex.SetPixels in mkTexture.
	/// </summary>
	Color[] cmountain = new Color[100];
	Color[] cgrass1 = new Color[100];
	Color[] cgrass2 = new Color[100];
	Color[] cgrass3 = new Color[100];
	Color[] cgrass4 = new Color[100];
	Color[] cgrass5 = new Color[100];
	Color[] crough = new Color[100];
	Color[] cwater = new Color[100];
	Color[] cwater2 = new Color[100];
	Color[] cwater3 = new Color[100];
	Color[] cwater4 = new Color[100];
	Color[] cblack = new Color[100];
	Color[] csnow = new Color[100];
	Color[] csand = new Color[100];
	Color[] csand2 = new Color[100];
	Color[] csand3 = new Color[100];
	Color[] csand4 = new Color[100];


	/// <summary>
	/// The object needs a MeshCollider already attached; only MeshFilter and MeshRenderer are added
	/// here.
	/// </summary>
	void Start () {

		tex.Resize(1024, 1024);
		mesh = new Mesh();
		
		genTextures ();
		
		if (gameObject.GetComponent<MeshFilter>() == null) {
			gameObject.AddComponent<MeshFilter>();
			gameObject.AddComponent<MeshRenderer>();
		}
		
		
		float vx = 0;
		float vy = 0;
		// Vertex i sits at column i%51 and row i/51, so index row*51+col is used throughout; x and
		// z run from 0 to 50/51.
		vertices = new Vector3[51 * 51];
		Vector2[] uv = new Vector2[51 * 51];
		for (int i = 0; i < 51 * 51; i += 1) {
			vertices[i] = new Vector3(vx / 51, -2.7f, vy / 51);
			uv[i] = new Vector2(vx / 51, vy / 51);
			vx++;
			if (vx > 50) {
				vx = 0;
				vy++;
			}
		}
		
		mesh.vertices = vertices;
		
		// Each cell (u,v) is split into two triangles sharing the edge between vertex (u,v+1) and
		// vertex (u+1,v).
		int[] tri = new int[50 * 50 * 2 * 3];
		
		int id = 0;
		for (int v = 0; v < 49; v++) {
			for (int u = 0; u < 50; u++) {
				
				int a = 51;
				tri[id] = 0 + v * a + u;
				tri[++id] = a + v * a + u;
				tri[++id] = 0 + v * a + 1 + u;
				tri[++id] = 0 + v * a + 1 + u;
				tri[++id] = a + v * a + u;
				tri[++id] = a + v * a + 1 + u;
				id++;
			}
		}
		
		mesh.triangles = tri;
		
		// mark collider
		MeshCollider meshcollider = (MeshCollider) transform.GetComponent(typeof(MeshCollider));
		meshcollider.sharedMesh = mesh;
		
		mesh.uv = uv;
		MeshFilter filter = (MeshFilter) transform.GetComponent(typeof(MeshFilter));
		filter.mesh = mesh;
		mesh.name = "pGround";
		
		renderer.material.mainTexture = tex;
		
		// The palettes from genTextures must exist before this, since generateWorld paints with
		// them.
		generateWorld ();
		
	}

	
	void Update()
	{
	
	
	
	
	// Regenerates the whole hole on key release.
	if (Input.GetKeyUp (KeyCode.Space)) {
		generateWorld();
	}
	
	//vattenvågor
	MeshFilter filter = oWater.GetComponent<MeshFilter>();
	// vix/11 is integer division, so each run of 11 vertices shares a phase: vertices 0–10 get
	// phase 0, 11–21 get phase 4. Heights swing between -0.12 and -0.08.
	Mesh mesh = filter.mesh;
	Vector3[] vertices = mesh.vertices;
	for (int vix = 0; vix < mesh.vertices.Length; vix++) {
		vertices[vix].y = Mathf.Sin(Time.time + vix/11*4)*-0.02f - 0.1f;
	}
	mesh.vertices = vertices;
	mesh.RecalculateNormals();
	
	}

/// <summary>
/// Records the peak height, then bilinearly samples each grid cell into a 10×10 patch of fheights.
/// Sample (10k, 10m) equals vertex (k, m).
/// </summary>
void renderHeights() {
float hz;
int id = 0;
fHighestPoint = 0;
for (int i=0; i<mesh.vertices.Length; i++) {
	if (vertices[i].y > fHighestPoint) {
		fHighestPoint = vertices[i].y;
	}
}


hz = 10;
float ht11 = 0;
float ht12 = 0; 
float ht21 = 0;
float ht22 = 0;
for (int v=0; v<=49; v++) {

	for (int u=0; u<=49; u++) {
		id = v * (51) + u;
		
		ht11 = vertices[id].y;
		ht12 = vertices[id +1].y;
		ht21 = vertices[id +51].y;

		ht22 = vertices[id +52].y;
		
		float tmp1, tmp2, tmp3;
		// cy=10 takes the v+1 row (ht21/ht22) fully; hz is a float, so cy/hz is not integer
		// division.
		for (int cy = 1; cy<=hz; cy++) {
			tmp1 = ht22 * (cy/hz) + ht12 * ((hz-cy)/hz);
			tmp2 = ht21 * (cy/hz) + ht11 * ((hz-cy)/hz);
			for (int cx = 1; cx<=hz; cx++) {
				tmp3 = tmp1 * (cx/hz) + tmp2 * ((hz-cx)/hz);
				if (tmp3 < 0) {
					fheights[Mathf.RoundToInt(u*hz+cx), Mathf.RoundToInt(v*hz+cy)] = 0;
				} else {
					fheights[Mathf.RoundToInt(u*hz+cx), Mathf.RoundToInt(v*hz+cy)] = tmp3;
				}
			}
		}
	}
}


}

/// <summary>
/// Writes a grayscale height block to texH and a palette block to tex for each vertex in rows and
/// columns 1..50. Block origin is 10u-5, so u=1 starts at pixel 5.
/// </summary>
void mkTexture() {
int id = 0;

for (int v=1; v<=50; v++) {
	
	float v2 = v/50f;
	int iy = Mathf.RoundToInt(v2* 500 ) - 5;
	for (int u=1; u<=50; u++) {
		id = v * 51 + u;
		float u2 = u/50f;
		int ix = Mathf.RoundToInt(u2* 500) - 5;
		int cur = 0;
		Color[] col = new Color[100];
		
		
		// Heights below -0.2 are shown as black in texH.
		float tmp = vertices[id].y + 0.2f;
		if (tmp < 0) {tmp = 0;}
		for (cur=0; cur<100; cur++) {
			col[cur] = new Color(tmp, tmp, tmp);
		}
		texH.SetPixels(ix, iy, 10, 10, col);

		
		if (vertices[id].y > 2.4f) {			
			tex.SetPixels(ix, iy, 10, 10, csnow);
		} else if (vertices[id].y > 1.9f) {
			tex.SetPixels(ix, iy, 10, 10, cmountain);
		} else if (vertices[id].y > .7f) {
			tex.SetPixels(ix, iy, 10, 10, crough);
		} else if (vertices[id].y > 0.03f) {
			// Random.value is in [0,1], so rounding value*4 gives 1 and 5 with chance 1/8 each and
			// 2–4 with chance 1/4 each.
			int gs = Mathf.RoundToInt(Random.value*4) + 1;
			if (gs == 1) {
				tex.SetPixels(ix, iy, 10, 10, cgrass1);
			}
			if (gs == 2) {
				tex.SetPixels(ix, iy, 10, 10, cgrass2);
			}
			if (gs == 3) {
				tex.SetPixels(ix, iy, 10, 10, cgrass3);
			}
			if (gs == 4) {
				tex.SetPixels(ix, iy, 10, 10, cgrass4);
			}
			if (gs == 5) {
				tex.SetPixels(ix, iy, 10, 10, cgrass5);
			}
		} else if (vertices[id].y > -0.2f) {
			tex.SetPixels(ix, iy, 10, 10, csand);
		} else if (vertices[id].y > -0.24f) {
			tex.SetPixels(ix, iy, 10, 10, csand2);
		} else if (vertices[id].y > -0.28f) {
			tex.SetPixels(ix, iy, 10, 10, csand3);
		} else if (vertices[id].y > -0.32f) {
			tex.SetPixels(ix, iy, 10, 10, csand4);
		} else if (vertices[id].y > -0.36f) {
			tex.SetPixels(ix, iy, 10, 10, cwater3);
		} else {
			tex.SetPixels(ix, iy, 10, 10, cblack);
		} 
	}
}
tex.Apply();
texH.Apply();
}

/// <summary>
/// Collects grid points inside a disc of radius circr, clipped to 0..50, and returns their count.
/// Entries start at index 1. For (25,25,3): row 22 gives none, row 23 gives 4, and rows 24–26 give
/// 6 each, 22 in all.
/// </summary>
int mkCircle(int circx, int circy, int circr) {
int numpos = 0;
int ystart = circy-circr;
int yslut = circy+circr;
if (ystart < 0) {ystart = 0;}
if (yslut > 50) {yslut = 50;}
// yslut is exclusive, and the top row has yd=circr, so xp=0 and it adds nothing; a radius of 0
// returns 0.
for (int y=ystart; y<yslut; y++) {
	float yd = Mathf.Abs(circy-y);
	// This is round(sqrt(r²−yd²)), the half-width of the disc at this row.
	int xp = Mathf.RoundToInt(Mathf.Cos(Mathf.Asin(yd/circr)) * circr);
	int xstart = circx-xp; int xslut = circx+xp;
	if (xstart < 0) {xstart = 0;}
	if (xslut > 50) {xslut = 50;}
	for (int x=xstart; x<xslut; x++) {
		numpos += 1;
		circleCoords[numpos] = new Vector2(x, y);
		circleVertices[numpos] = y*51 + x;
	}
}
return(numpos);
}

void genTextures() {
int i;
float val;
for (i = 0; i< 100; i++) {
	// Mountain greys fall in 0.3..0.45. Grass greens use 0.5..0.75, and rough uses 0.3..0.45.
	val = 0.3f*(1+Random.value*0.5f);
	cmountain[i] = new Color(val, val, val);
}


for (i = 0; i< 100; i++) {
	val = 0.5f*(1+Random.value*0.5f);
	cgrass1[i] = new Color(0, val, 0);
}
for (i = 0; i< 100; i++) {
	val = 0.5f*(1+Random.value*0.5f);
	cgrass2[i] = new Color(0, val, 0);
}
for (i = 0; i< 100; i++) {
	val = 0.5f*(1+Random.value*0.5f);
	cgrass3[i] = new Color(0, val, 0);
}
for (i = 0; i< 100; i++) {
	val = 0.5f*(1+Random.value*0.5f);
	cgrass4[i] = new Color(0, val, 0);
}
for (i = 0; i< 100; i++) {
	val = 0.5f*(1+Random.value*0.5f);
	cgrass5[i] = new Color(0, val, 0);
}

for (i = 0; i< 100; i++) {
	val = 0.3f*(1+Random.value*0.5f);
	crough[i] = new Color(0, val, 0);
}





for (i = 0; i< 100; i++) {
	val = 0.5f*(1+Random.value*0.5f);
	cwater[i] = new Color(0, 0, val);
}
for (i = 0; i< 100; i++) {
	val = 0.3f*(1+Random.value*0.5f);
	cwater2[i] = new Color(0, 0, val);
}
for (i = 0; i< 100; i++) {
	val = 0.2f*(1+Random.value*0.5f);
	cwater3[i] = new Color(0, 0, val);
}
for (i = 0; i< 100; i++) {
	val = 0.1f*(1+Random.value*0.5f);
	cwater4[i] = new Color(0, 0, val);
}



for (i = 0; i< 100; i++) {
	cblack[i] = new Color(0, 0, 0);
}

for (i = 0; i< 100; i++) {
	val = 1f*(1-Random.value*0.2f);
	csnow[i] = new Color(val, val, val);
}
// Sand bands darken by depth: csand 0.8..1, csand2 0.6..0.8, csand3 0.4..0.6, csand4 0.2..0.4,
// each times (0.8, 0.6, 0.5).
for (i = 0; i< 100; i++) {
	val = 1f*(1-Random.value*0.2f);
	csand[i] = new Color(0.8f*val, 0.6f*val, 0.5f*val);
}
for (i = 0; i< 100; i++) {
	val = 0.8f-Random.value*0.2f;
	csand2[i] = new Color(0.8f*val, 0.6f*val, 0.5f*val);
}
for (i = 0; i< 100; i++) {
	val = 0.6f-Random.value*0.2f;
	csand3[i] = new Color(0.8f*val, 0.6f*val, 0.5f*val);
}
for (i = 0; i< 100; i++) {
	val = 0.4f-Random.value*0.2f;
	csand4[i] = new Color(0.8f*val, 0.6f*val, 0.5f*val);
}
}


void generateWorld() {
int i;
// Flattens the grid to -0.5 before any shaping; renderTextures paints that depth near black.
for (i=0; i<mesh.vertices.Length; i++) {
	vertices[i].y = -.5f;
}

float vx;
float vy;
int is2goal = 0;
// Pushes the offset away from zero: |vx| lands in 7.5..15. Random 0.8 gives (0.5+0.3)*15=12;
// random 0.1 gives -13.5.
vx = Random.value - 0.5f;
vx = (Mathf.Sign(vx)*0.5f + vx)*15f;

vy = Random.value - 0.5f;
vy = (Mathf.Sign(vy)*0.5f + vy)*15f;


// Tee (triEnd) and hole (triStart) mirror through the grid centre (25,25), so both lie within
// 10..40 on each axis.
Vector2 triEnd = new Vector2(vx + 25, vy + 25);
Vector2 triStart = new Vector2(vx*-1 + 25, vy*-1 + 25);
Vector2 triDir = new Vector2(1,1);
Vector2 triDir2 = new Vector2(1,1);
Vector2 triControl = Vector2.Lerp(triEnd, triStart, 0.5f);
triDir = (triControl - triEnd) / Vector2.Distance(triEnd, triControl);
float cache;

// Turns the tee-to-centre direction 90° one way or the other at random.
if (Random.value > 0.5f) {
	cache = triDir.x;
	triDir.x = -triDir.y;
	triDir.y = cache;
} else {
	cache = triDir.x;
	triDir.x = triDir.y;
	triDir.y = -cache;
}
triDir2 = -triDir;

// Aims the first step at a point beside the centre, up to twice the half-distance out, so the
// fairway bends.
triDir = triControl + triDir * (Random.value * 2 * Vector2.Distance(triEnd, triControl));
triDir = (triDir - triEnd) / Vector2.Distance(triEnd, triDir);
triDir2 = triControl + triDir2 * (Random.value * 2 * Vector2.Distance(triStart, triControl));
triDir2 = (triDir2 - triStart) / Vector2.Distance(triStart, triDir2);
Vector2 iteri = triEnd;
Vector2 iteri2 = triStart;
Vector2 iterbak;

//random continents
for (i=0; i<15; i++) {
	// Fifteen islands, centred at 5..45 with radius 2..7.
	int curx = Mathf.RoundToInt(Random.value*40)+5;
	int cury = Mathf.RoundToInt(Random.value*40)+5;
	int curr = Mathf.RoundToInt(Random.value*5)+2;
	mkLand(curx, cury, curr);
}

// Fairway path points, 1-based like mkCircle. Entry 1 is the hole, entry 2 the tee.
Vector2[] lastCoords = new Vector2[150];
int iposnum = 0;
// mka väg väg väg väg väg väg väg
Rect r = new Rect(10, 10, 30, 30);
// Island at the hole with radius 5..10.
mkLand(Mathf.RoundToInt(iteri2.x), Mathf.RoundToInt(iteri2.y), Mathf.RoundToInt(Random.value*5) + 5);
iposnum += 1;
lastCoords[iposnum] = iteri2;
// Each pass raises land at iteri and records it before stepping. The step is triDir scaled by 4
// plus up to 2*sqrt(remaining distance); at distance 25 that is 4..14.
while (Vector2.Distance (iteri, iteri2) > 2.7f) {
	mkLand(Mathf.RoundToInt(iteri.x), Mathf.RoundToInt(iteri.y), Mathf.RoundToInt(Random.value*5) + 5);
	iposnum += 1;
	lastCoords[iposnum] = iteri;
	iterbak = iteri;
	iteri += triDir*(Random.value*2*Mathf.Sqrt(Vector2.Distance (iteri, iteri2))+4);
	// Long steps get a hazard at their midpoint: 10% a bunker, 10% a mountain shifted sideways by
	// (triDir.y/2, triDir.x/2).
	if (Vector2.Distance (iterbak, iteri) > 8) {
		float rand1 = Random.value;
		if (rand1 > 0.9f) {
			iterbak = Vector2.Lerp(iterbak, iteri, 0.5f);
			mkBunker(Mathf.CeilToInt(iterbak.x), Mathf.CeilToInt(iterbak.y));
		} else if (rand1 > 0.8f) {
			iterbak = Vector2.Lerp(iterbak, iteri, 0.5f);
			iterbak = iterbak + new Vector2(triDir.y/2, triDir.x/2);
			mkMountain(Mathf.CeilToInt(iterbak.x), Mathf.CeilToInt(iterbak.y));
		}
	}
	iteri += new Vector2(Random.value - 0.5f, Random.value - 0.5f)*2;
	
	// Keeps the walker inside 10..40 on both axes.
	if (!r.Contains(iteri)) {
		if (iteri.x < 10) {iteri.x = 10;}
		if (iteri.x > 40) {iteri.x = 40;}
		if (iteri.y < 10) {iteri.y = 10;}
		if (iteri.y > 40) {iteri.y = 40;}
	}
	// iteri2 stays at triStart, already within 10..40, so this clamp leaves it there.
	if (!r.Contains(iteri2)) {
		if (iteri2.x < 10) {iteri2.x = 10;}
		if (iteri2.x > 40) {iteri2.x = 40;}
		if (iteri2.y < 10) {iteri2.y = 10;}
		if (iteri2.y > 40) {iteri2.y = 40;}
	}
	
	// Unit vector from the walker to the hole.
	triDir2 = (iteri2 - iteri) / Vector2.Distance(iteri, iteri2);
	
	// Steers 40% toward the hole, then adds up to ±0.4 noise per axis.
	triDir = Vector2.Lerp(triDir, triDir2, 0.4f);
	triDir += new Vector2(Random.value - 0.5f, Random.value - 0.5f)*0.8f;
	
}
// The last recorded point is not flattened here. The hole and tee get a second flattening pass
// just below.
for (is2goal=1; is2goal<iposnum; is2goal++) {
	flattenLand(Mathf.RoundToInt(lastCoords[is2goal].x), Mathf.RoundToInt(lastCoords[is2goal].y));
}
flattenLand(Mathf.RoundToInt(lastCoords[1].x), Mathf.RoundToInt(lastCoords[1].y));
flattenLand(Mathf.RoundToInt(lastCoords[2].x), Mathf.RoundToInt(lastCoords[2].y));




// Grid units scale by 30/50 to world x and z; the tee is lifted 0.2 above its vertex.
startPos.transform.position = new Vector3 (triEnd.x*30/50, vertices[Mathf.RoundToInt(triEnd.y)*51 + Mathf.RoundToInt(triEnd.x)].y + 0.2f, triEnd.y*30/50);
holePos.transform.position = new Vector3(triStart.x*30/50, vertices[Mathf.RoundToInt(triStart.y)*51 + Mathf.RoundToInt(triStart.x)].y, triStart.y*30/50);
flagga.transform.position = holePos.transform.position;

//update collider
mesh.vertices = vertices;
mesh.RecalculateNormals();
mesh.RecalculateBounds();
MeshCollider meshcollider = (MeshCollider) transform.GetComponent(typeof(MeshCollider));
// Toggling the collider around reassigning sharedMesh makes it rebuild from the edited vertices.
meshcollider.enabled = false;
meshcollider.sharedMesh = mesh;
meshcollider.enabled = true;

// renderTextures must run first; the grass and goal passes below paint over its pixels.
renderTextures();
renderHeights();

int gx,gy;
// Grid point /50*1000 gives texture pixels. Each fairway point gets a radius-30 grass disc plus
// eight radius-25 discs 20 pixels away.
for (is2goal=1; is2goal<iposnum; is2goal++) {
	gx = Mathf.RoundToInt(lastCoords[is2goal].x/50*1000);
	gy = Mathf.RoundToInt(lastCoords[is2goal].y/50*1000);
	niceGrass(gx, gy, 30);
	
	for (i=0; i<8; i++) {
		float curang = Random.value*Mathf.PI*2;
		niceGrass(gx+Mathf.RoundToInt(Mathf.Cos(curang)*20), gy+Mathf.RoundToInt(Mathf.Sin(curang)*20), 25);
	}
}
// Converts world x/z back to texture pixels (world 30 = pixel 1000).
drawGoal(Mathf.RoundToInt(holePos.transform.position.x/30*1000), Mathf.RoundToInt(holePos.transform.position.z/30*1000), 20);


// Uploads the grass and goal pixels written after renderTextures' own Apply.
tex.Apply();
oBall.transform.position = startPos.transform.position;
oCam.transform.position = startPos.transform.position;
// Moves the camera along its local z by its height minus CameraScript.camHeight.
oCam.transform.Translate (0, 0, oCam.transform.position.y - CameraScript.camHeight);
BallMotion.ballMode = 2;

}
/// <summary>
/// Blends a disc toward its mean height. The radius is 5, shrunk to the distance from the grid
/// edge.
/// </summary>
void flattenLand(int ix, int iy) {
int ifillrad = 5;
if (50-ix < ifillrad) {ifillrad = 50-ix;}
if (50-iy < ifillrad) {ifillrad = 50-iy;}
if (ix < ifillrad) {ifillrad = ix;}
if (iy < ifillrad) {ifillrad = iy;}
int poscount = mkCircle(ix, iy, ifillrad);
Vector2 center = new Vector2(ix, iy);
float avgheight = 0;
int i;
for (i=1; i<=poscount; i++) {
	avgheight += vertices[circleVertices[i]].y;
}
// The mean is clamped to 0.5..1.3, so very low or high ground is raised or lowered toward that
// band.
avgheight /= poscount;
if (avgheight < 0.5f) {
	avgheight = 0.5f;
}
if (avgheight > 1.3f) {
	avgheight = 1.3f;
}
// The weight is (d/r)²: the centre takes the mean, d=r/2 keeps 25% of the old height, and the rim
// is unchanged.
for (i=1; i<=poscount; i++) {
	float curdist = Vector2.Distance(center, circleCoords[i]) / ifillrad;
	vertices[circleVertices[i]].y = Mathf.Lerp(avgheight, vertices[circleVertices[i]].y, curdist*curdist);
}
}

/// <summary>
/// Digs five overlapping radius-4 bowls, each jittered by -2..3 grid units from (ix, iy).
/// </summary>
void mkBunker(int ix, int iy) {
print("making bunker at " + ix +", " + iy);
int bunkerrad = 4;
int randcount = 1;
for (randcount=1; randcount<6; randcount++) {
	int randx = ix+Mathf.CeilToInt((Random.value-0.5f)*5);
	int randy = iy+Mathf.CeilToInt((Random.value-0.5f)*5);
	int poscount = mkCircle(randx, randy, bunkerrad);
	Vector2 center = new Vector2(randx, randy);
	int i;
	for (i=1; i<=poscount; i++) {
		float curdist = Vector2.Distance(center, circleCoords[i]) / bunkerrad;
		// Lerp toward 0 by d/4 puts the bowl bottom at height 0 and leaves the rim untouched.
		vertices[circleVertices[i]].y = Mathf.Lerp(0, vertices[circleVertices[i]].y, curdist);
		// Heights over 1.5 lose a random 0..80% of the excess.
		if (vertices[circleVertices[i]].y > 1.5f) {
			vertices[circleVertices[i]].y -= (vertices[circleVertices[i]].y-1.5f)*(0.8f*Random.value);
		}
	}
}
}

/// <summary>
/// Stacks thirteen jittered radius-8 peaks.
/// </summary>
void mkMountain(int ix, int iy) {
int randcount = 1;
for (randcount=1; randcount<14; randcount++) {
	int randr = 8;
	int randx = ix+Mathf.CeilToInt((Random.value-0.5f)*5);
	int randy = iy+Mathf.CeilToInt((Random.value-0.5f)*5);
	int poscount = mkCircle(randx, randy, randr);
	Vector2 center = new Vector2(randx, randy);
	int i;
	for (i=1; i<=poscount; i++) {
		// Adds 1.3/(d+1)² scaled by 0.5..1: 0.65..1.3 at the centre and 0.1625..0.325 at d=1.
		float curdist = Mathf.Pow(Vector2.Distance(center, circleCoords[i]) + 1, 2);
		vertices[circleVertices[i]].y += (1.3f/curdist) * (Random.value / 2 + 0.5f);
		if (vertices[circleVertices[i]].y > 1.5f) {
			vertices[circleVertices[i]].y -= (vertices[circleVertices[i]].y-1.5f)*(0.8f*Random.value);
		}
	}
}
}

/// <summary>
/// Raises a rounded island, with the radius clipped to the distance from the grid edge. It then
/// adds eleven small bumps around its rim.
/// </summary>
void mkLand(int ix, int iy, int ir) {
if (50-ix < ir) {ir = 50-ix;}
if (50-iy < ir) {ir = 50-iy;}
if (ix < ir) {ir = ix;}
if (iy < ir) {ir = iy;}
int poscount = mkCircle(ix, iy, ir);
Vector2 center = new Vector2(ix, iy);
int i;
for (i=1; i<=poscount; i++) {
	float curdist = (ir - Vector2.Distance(center, circleCoords[i])) / ir;
	curdist *= 0.8f;
	curdist = Vector2.Distance(center, circleCoords[i]) / ir;
	// Adds (1−t)*0.5*cos(1.57t) with t=d/ir: 0.5 at the centre, about 0.18 at t=0.5, and near 0 at
	// the rim.
	vertices[circleVertices[i]].y += Mathf.Lerp(Mathf.Cos(curdist*1.57f)*0.5f, 0, curdist);
	// Only 10% of the height above 1 is removed, so stacked islands can still exceed 1.
	if (vertices[circleVertices[i]].y > 1) {
		vertices[circleVertices[i]].y -= (vertices[circleVertices[i]].y-1)*0.1f;
	}
}
//more randomness
int randcount = 1;
for (randcount=1; randcount<12; randcount++) {
float randang = Random.value*2*Mathf.PI;
int randx = ix+Mathf.RoundToInt(Mathf.Cos(randang)*ir*1.1f*((Random.value+1)/2));
int randy = iy+Mathf.RoundToInt(Mathf.Sin(randang)*ir*1.1f*((Random.value+1)/2));
// Bump radius is 0.2..0.4 of ir, and bumps add at most 0.15. mkCircle clips bump discs that reach
// past the grid.
int randr = Mathf.RoundToInt(.4f*ir*((Random.value+1)/2));
poscount = mkCircle(randx, randy, randr);
center = new Vector2(randx, randy);
for (i=1; i<=poscount; i++) {
	float curdist = (Vector2.Distance(center, circleCoords[i])) / randr;
	vertices[circleVertices[i]].y += Mathf.Lerp(Mathf.Cos(curdist*1.57f)*0.15f, 0, curdist);
}







}
}
/// <summary>
/// Paints each grid cell as a 20×20 pixel block at (20u, 20v), blending the four corner heights per
/// pixel. Colour bands go by height: above 3.4 pale blue-white, above 1 grey, above 0.03 green, and
/// otherwise sand that darkens with depth.
/// </summary>
void renderTextures(){
int id = 0, i;
int ix, iy;
float tmp;
float ht11, ht12, ht21, ht22;

for (int v=0; v<=49; v++) {

	float v2 = v/50f;
	iy = Mathf.RoundToInt(v2* 1000);
	for (int u=0; u<=49; u++) {
		id = v * (51) + u;
		float u2 = u/50f;
		ix = Mathf.RoundToInt(u2* 1000);
		
		ht11 = vertices[id].y;
		ht12 = vertices[id +1].y;
		ht21 = vertices[id +51].y;

		ht22 = vertices[id +52].y;

		Color[] col = new Color[400];
		for (float cy = 1; cy<=20; cy++) {
			float tmp1 = ht22 * (cy/20) + ht12 * ((21-cy)/20);
			float tmp2 = ht21 * (cy/20) + ht11 * ((21-cy)/20);
			for (float cx = 1; cx<=20; cx++) {
				tmp = tmp1 * (cx/20) + tmp2 * ((21-cx)/20);

				if (tmp > 3.4f) {
					float val = 1f*(1-Random.value*0.2f);
					col[Mathf.RoundToInt((cy-1)*20 + cx-1)] = new Color(val, val, 1);
				} else if (tmp > 1f) {
					float val = 0.3f*(1-Random.value*0.5f);
					col[Mathf.RoundToInt((cy-1)*20 + cx-1)] = new Color(val, val, val);
				} else if (tmp > .03f) {
					float val = 0.3f*(1-Random.value*0.5f);
					col[Mathf.RoundToInt((cy-1)*20 + cx-1)] = new Color(0, val, 0);
				} else if (tmp > -.07f) {
					// Sand brightness is 0.97 + 2*height − up to 0.1 noise; at height 0 it is
					// 0.87..0.97.
					float val = 1f - (0.03f - tmp*2) - (Random.value*0.1f);
					if (val < 0) {val = 0;}
					col[Mathf.RoundToInt((cy-1)*20 + cx-1)] = new Color(0.8f*val, 0.6f*val, 0.5f*val);
				} else {
					// Below -0.07 the base drops to 0.87 + 2*height; at -0.5 this goes negative
					// and is clamped to black.
					float val = 0.9f - (0.03f - tmp*2) - (Random.value*0.1f);
					if (val < 0) {val = 0;}
					col[Mathf.RoundToInt((cy-1)*20 + cx-1)] = new Color(0.8f*val, 0.6f*val, 0.5f*val);
				} 
			}
		}

		tex.SetPixels(ix, iy, 20, 20, col);
	}
}

//update mapwidth etc
Color[] col2 = new Color[1000];
for (i=0; i<400; i++) {
	col2[i] = new Color(0, 0, 0);
}
// Overwrites pixel columns 1000..1007 for rows 0..999 in eight 125-row strips.
tex.SetPixels(1000, 0, 8, 125, col2);
tex.SetPixels(1000, 125, 8, 125, col2);
tex.SetPixels(1000, 250, 8, 125, col2);
tex.SetPixels(1000, 375, 8, 125, col2);
tex.SetPixels(1000, 500, 8, 125, col2);
tex.SetPixels(1000, 625, 8, 125, col2);
tex.SetPixels(1000, 750, 8, 125, col2);
tex.SetPixels(1000, 875, 8, 125, col2);


tex.Apply();
}
/// <summary>
/// Repaints a disc of radius gr around (gx, gy) with random greens 0.3..0.5. The 2gr square must
/// lie inside the texture for GetPixels and SetPixels.
/// </summary>
void niceGrass(int gx, int gy, int gr) {
int gw = gr*2;
// Reads the square back so pixels outside the disc keep their colours.
Color[] gcol = tex.GetPixels(gx-gr, gy-gr, gw, gw);
int ystart = 0;
int yslut = gw;
if (ystart < 0) {ystart = 0;}
if (yslut > 1023) {yslut = 1023;}
for (int y=ystart; y<yslut; y++) {
	float yd = Mathf.Abs(gr-y);
	int xp = Mathf.RoundToInt(Mathf.Cos(Mathf.Asin(yd/gr)) * gr);
	int xstart = gr-xp; int xslut = gr+xp;
	if (xstart < 0) {xstart = 0;}
	if (xslut > 1023) {xslut = 1023;}
	for (int x=xstart; x<xslut; x++) {
		gcol[y*gw + x] = new Color(0, (Random.value-0.5f)*0.2f + 0.4f, 0);
	}
}
tex.SetPixels(gx-gr, gy-gr, gw, gw, gcol);
}

/// <summary>
/// Paints a black-and-white check disc over the hole, using the same read-modify-write as
/// niceGrass.
/// </summary>
void drawGoal(int gx, int gy, int gr) {
int gw = gr*2;
Color[] gcol = tex.GetPixels(gx-gr, gy-gr, gw, gw);
int ystart = 0;
int yslut = gw;
if (ystart < 0) {ystart = 0;}
if (yslut > 1023) {yslut = 1023;}
for (int y=ystart; y<yslut; y++) {
	float yd = Mathf.Abs(gr-y);
	int xp = Mathf.RoundToInt(Mathf.Cos(Mathf.Asin(yd/gr)) * gr);
	int xstart = gr-xp; int xslut = gr+xp;
	if (xstart < 0) {xstart = 0;}
	if (xslut > 1023) {xslut = 1023;}
	for (int x=xstart; x<xslut; x++) {
		// tmp4 is 1 when x is at or below the nearest multiple of 20: x=15 rounds to 1 and
		// 15−20<0.5 gives 1, while x=25 gives 0. This makes roughly 10-pixel bands.
		float tmp3 = Mathf.RoundToInt(x/20f);
		float tmp4;
		if (x - tmp3*20 < .5f) {
			tmp4 = 1;
		} else {
			tmp4 = 0;
		}
		
		
		// The same test on y inverts tmp4 on alternate bands, turning stripes into checks.
		tmp3 = Mathf.RoundToInt(y/20f);
		if (y - tmp3*20 < .5f) {
			tmp3 = 1-tmp4;
		} else {
			tmp3 = tmp4;
		}
		
		
		gcol[y*gw + x] = new Color(tmp3, tmp3, tmp3);
	}
}
tex.SetPixels(gx-gr, gy-gr, gw, gw, gcol);
}
}
