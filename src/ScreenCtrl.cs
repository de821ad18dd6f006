/*
 * Singleton that adapts immediate-mode GUI to screen density and layout. Awake picks a level from
 * Screen.dpi, which selects the scale factor and resource folder other components load from.
 * Update keeps a GUI matrix centred on the screen, rebuilt only when angle, centre or scale
 * change. The ScaledRect helpers turn design-space rectangles anchored to a corner or the centre
 * into coordinates for that matrix, whose origin is matrixCenter, so callers set GUI.matrix to
 * matrix before drawing with them.
 */
using System;
using UnityEngine;

public class ScreenCtrl : MonoBehaviour
{
    private static ScreenCtrl s_Instance = null;
 
    /// <summary>
    /// Finds the component on first access and caches it; with none in the scene it logs a warning
    /// and returns null, and the search repeats on the next access.
    /// </summary>
    public static ScreenCtrl instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof (ScreenCtrl)) as ScreenCtrl;
                if (s_Instance == null)
                    Debug.LogWarning("Could not locate an ScreenCtrl object. You have to have exactly one ScreenCtrl in the scene.");
            }

            return s_Instance;
        }
    }
	
	public int currentLevel = 0;
    /// <summary>
    /// The four arrays are parallel and indexed by currentLevel, so they must keep the same length.
    /// </summary>
    public float[] dpi = new float[]{0f, 210f}; //480x320 @163 320x240 @131
    public int[] screenWidth = new int[]{480, 960};
    public string[] resourcePath = new string[]{"100percent/", "200percent/"};
    public float[] scaleFactor = new float[]{1f, 2f};
    public bool centerMatrixOnScreen = true;
    public float matrixAngle = 0f;
    public Matrix4x4 matrix = Matrix4x4.identity;
    /// <summary>
    /// Starts at -1 so the first Update sees a change from matrixAngle 0 and builds the rotation
    /// and matrix.
    /// </summary>
    private float prevMatrixAngle = -1f;
    public Vector3 matrixCenter = Vector3.zero;
    private Vector3 prevMatrixCenter = Vector3.zero;
    public Vector3 matrixCenterOffset = Vector3.zero;
    private Vector3 prevMatrixCenterOffset = Vector3.zero;
    public Vector3 matrixScale = Vector3.one;
    private Vector3 prevMatrixScale = Vector3.zero;  
    private Vector3 matpos = Vector3.zero;
    private Quaternion quat = Quaternion.identity;
    public bool showDebugInfo = false;
    
    private int savedScreenWidth = 0;
  
    private int savedScreenHeight = 0;
        
    public void Awake() {
		Debug.Log(String.Concat("ScreenCtrl: ", Screen.width, "x", Screen.height, " @ ", Screen.dpi, " dpi"));
		// Takes the highest level whose threshold the dpi exceeds, so 326 dpi gives level 1 and
		// 150 dpi level 0; a reported dpi of 1 or less leaves currentLevel unchanged.
		if(Screen.dpi>1f){
			for(int a = 0; a < dpi.Length; a++) {
				if(Screen.dpi > dpi[a]) {
					currentLevel = a;
				}
			}
		}
    }
    
    public float ScaleFactor {
        get {
            return scaleFactor[currentLevel];
        }
    }
    
    public string ResourcePath {
        get {
            return resourcePath[currentLevel];
        }
    }
    
    public Rect ScaledRect(float x, float y, float width, float height) {
        return ScaledRect(new Rect(x, y, width, height));
    }
    
    public Rect ScaledRect(Rect baseRect) {
        baseRect.x *= ScaleFactor;
        baseRect.y *= ScaleFactor;
        baseRect.width *= ScaleFactor;
        baseRect.height *= ScaleFactor;
        return baseRect;
    }   
    
    public Rect ScaledRectTopLeft(float xDistanceFromCorner, float yDistanceFromCorner, float width, float height) {
        return ScaledRectTopLeft(new Rect(xDistanceFromCorner, yDistanceFromCorner, width, height));
    }
    
    public Rect ScaledRectTopLeft(Rect baseRect) {
        // Subtracting matrixCenter undoes the matrix translation: 10,10 at scale 2 with the centre
        // at 480,320 gives -460,-300, which the matrix moves back to 20,20 on screen.
        baseRect.x = (-matrixCenter.x) + baseRect.x * ScaleFactor;
        baseRect.y = (-matrixCenter.y) + baseRect.y * ScaleFactor;
        baseRect.width *= ScaleFactor;
        baseRect.height *= ScaleFactor;
        return baseRect;
    }
        
    public Rect ScaledRectTopRight(float xDistanceFromCorner, float yDistanceFromCorner, float width, float height) {
        return ScaledRectTopRight(new Rect(xDistanceFromCorner, yDistanceFromCorner, width, height));
    }
    
    public Rect ScaledRectTopRight(Rect baseRect) {
        // Right and bottom anchors measure to the far edge, so the whole scaled rectangle sits the
        // given distance inside that screen edge.
        baseRect.x = (Screen.width - matrixCenter.x) - (baseRect.x + baseRect.width) * ScaleFactor;
        baseRect.y = (-matrixCenter.y) + baseRect.y * ScaleFactor;
        baseRect.width *= ScaleFactor;
        baseRect.height *= ScaleFactor;
        return baseRect;
    }
    
    public Rect ScaledRectBottomLeft(float xDistanceFromCorner, float yDistanceFromCorner, float width, float height) {
        return ScaledRectBottomLeft(new Rect(xDistanceFromCorner, yDistanceFromCorner, width, height));
    }
    
    public Rect ScaledRectBottomLeft(Rect baseRect) {
        baseRect.x = (-matrixCenter.x) + baseRect.x * ScaleFactor;
        baseRect.y = (Screen.height - matrixCenter.y) - (baseRect.y + baseRect.height) * ScaleFactor;
        baseRect.width *= ScaleFactor;
        baseRect.height *= ScaleFactor;
        return baseRect;
    }   
    
    public Rect ScaledRectBottomRight(float xDistanceFromCorner, float yDistanceFromCorner, float width, float height) {
        return ScaledRectBottomRight(new Rect(xDistanceFromCorner, yDistanceFromCorner, width, height));
    }
    
    public Rect ScaledRectBottomRight(Rect baseRect) {
        baseRect.x = (Screen.width - matrixCenter.x) - (baseRect.x + baseRect.width) * ScaleFactor;
        baseRect.y = (Screen.height - matrixCenter.y) - (baseRect.y + baseRect.height) * ScaleFactor;
        baseRect.width *= ScaleFactor;
        baseRect.height *= ScaleFactor;
        return baseRect;
    }
    
    public Rect ScaledRectCenter(float xDistanceFromCorner, float yDistanceFromCorner, float width, float height) {
        return ScaledRectCenter(new Rect(xDistanceFromCorner, yDistanceFromCorner, width, height));
    }
    
    public Rect ScaledRectCenter(Rect baseRect) {
        // Offsets run from the screen centre to the rectangle's centre, with the half-size rounded
        // before scaling.
        baseRect.x = (-matrixCenter.x) + Mathf.Round(Screen.width * 0.5f) + (baseRect.x - Mathf.Round(baseRect.width * 0.5f)) * ScaleFactor;
        baseRect.y = (-matrixCenter.y) + Mathf.Round(Screen.height * 0.5f) + (baseRect.y - Mathf.Round(baseRect.height * 0.5f)) * ScaleFactor;
        baseRect.width *= ScaleFactor;
        baseRect.height *= ScaleFactor;
        return baseRect;
    }   
    
    public Rect FullScreenRect() {
        // Not scaled: with the centred, unrotated matrix it covers the whole screen.
        return new Rect(-matrixCenter.x, -matrixCenter.y, Screen.width, Screen.height);        
    } 
    
    public Vector2 ScaledVector2(float x, float y) {
        return ScaledVector2(new Vector2(x, y));
    }
    
    public Vector2 ScaledVector2(Vector2 baseVector2) {
        return baseVector2 * ScaleFactor;
    }
    
    public Vector2 AlignInput(Vector2 input) {
        // Flips y because screen input counts up from the bottom while GUI counts down, then
        // applies the inverse matrix to get GUI coordinates.
        Vector3 baseInput = new Vector3(input.x, Screen.height - input.y, 0f);
        Vector3 result = matrix.inverse.MultiplyPoint3x4(baseInput);
        return new Vector2(result.x, result.y);
    }
    
    private void CheckScreenDimensions() {
        // Reacts to a resize or a changed offset; the same Update then sees the new centre and
        // rebuilds the matrix.
        if (Screen.width != savedScreenWidth || Screen.height != savedScreenHeight || matrixCenterOffset != prevMatrixCenterOffset) {
            if (centerMatrixOnScreen) {
                matrixCenter.x = Mathf.Round(Screen.width * 0.5f) + matrixCenterOffset.x;
                matrixCenter.y = Mathf.Round(Screen.height * 0.5f) + matrixCenterOffset.y;
            }
            savedScreenWidth = Screen.width;
            savedScreenHeight = Screen.height;
            prevMatrixCenterOffset = matrixCenterOffset;
        }           
    }
    
    private void Update() {                                    
        CheckScreenDimensions();
        
        // The rotation is recomputed only when the angle changes, before the matrix check that
        // uses it.
        if (matrixAngle != prevMatrixAngle)
            quat.eulerAngles = new Vector3(0f, 0f, matrixAngle);
            
        if (matrixAngle != prevMatrixAngle || matrixCenter != prevMatrixCenter || matrixScale != prevMatrixScale) {
            matrix = Matrix4x4.TRS(matrixCenter, quat, matrixScale);
            prevMatrixAngle = matrixAngle;
            prevMatrixCenter = matrixCenter;
            prevMatrixScale = matrixScale;
        }
    }
    
    private void OnGUI() {
        if (showDebugInfo) {
            GUI.matrix = matrix;
            GUI.Label(ScaledRectBottomRight(5f, 5f, 200f, 40f), Screen.width + "x" + Screen.height + "px @ " + Screen.dpi.ToString("0.00") + " dpi");
        }
    }
    
}
