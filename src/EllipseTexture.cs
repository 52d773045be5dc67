using UnityEngine;
using Utilities;

/// <summary>
/// Draws a filled, rotated ellipse into the UITexture on this object. Sizes and center are in
/// texture pixels.
/// </summary>
[RequireComponent(typeof(UITexture))]
public class EllipseTexture : MonoBehaviour
{
	#region Private Fields
	/// <summary>
	/// A
	/// </summary>
	private float _ellipseA;

	/// <summary>
	/// B
	/// </summary>
	private float _ellipseB;

	/// <summary>
	/// Xc
	/// </summary>
	private float _xCenter;

	/// <summary>
	/// Yc
	/// </summary>
	private float _yCenter;

	/// <summary>
	/// Size of x and y of main texture
	/// </summary>
	private int _sizeX, _sizeY;

    private UITexture _uiTexture;

	private Texture2D _texture;

	/// <summary>
	/// Colors for generate ellipse texture
	/// </summary>
	private Color[] _generatedColors;

	/// <summary>
	/// Generating flag. It called in main thread.
	/// </summary>
	private volatile bool _isGenerateComplete;

	/// <summary>
	/// Counts the generations started; only the latest one hands its colors on.
	/// </summary>
	private int _generation;
	private readonly object _generationLock = new object();
	#endregion

	#region Unity Methods
	void Awake()
	{
		_uiTexture = GetComponent<UITexture> ();
	}

	void Update()
	{
		// Unity texture calls must run on the main thread, so the completion callback only raises
		// this flag and Update builds the texture.
		if (_isGenerateComplete)
		{
			// References to the previous texture are dropped first, so UnloadUnusedAssets can free
			// it.
			_uiTexture.mainTexture = null;
			_texture = null;

			//free memory, need for some cases
			Resources.UnloadUnusedAssets();

			// ARGB32 keeps the alpha channel the colors need. No mipmaps are generated.
			_texture = new Texture2D(_sizeX, _sizeY, TextureFormat.ARGB32, false);
			// The array was sized sizeX * sizeY with the same dimensions, as SetPixels requires.
			_texture.SetPixels(_generatedColors);
			_texture.Apply();

			_uiTexture.width = _sizeX;
			_uiTexture.height = _sizeY;
			_uiTexture.mainTexture = _texture;

			_isGenerateComplete = false;
		}
	}
	#endregion

	#region Public Methods & Internal Method
	private void DrawEllipseInternal(int textureSize, float ellipseA, float ellipseB, float rotateAngle)
	{
		_ellipseA = ellipseA;
		_ellipseB = ellipseB;
		_sizeX = textureSize;
		_sizeY = textureSize;

		// A texture still pending from an earlier call is skipped if it has not yet been applied.
		_isGenerateComplete = false;

		GenerateEllipseTexture(textureSize, textureSize, rotateAngle);
	}

	private void DrawEllipseInternal(int textureSizeX, int textureSizeY, float ellipseA, float ellipseB, float rotateAngle)
	{
		_ellipseA = ellipseA;
		_ellipseB = ellipseB;
		_sizeX = textureSizeX;
		_sizeY = textureSizeY;

		_isGenerateComplete = false;

		GenerateEllipseTexture(textureSizeX, textureSizeY, rotateAngle);
	}

	public void DrawEllipse(int textureSize, float ellipseA, float ellipseB, float rotateAngle, Vector2 centerPoint)
	{
		// The center is the texture middle shifted by centerPoint, e.g. size 100 and offset (10,
		// -5) give (60, 45).
		CalcCenterPoint(textureSize);

		_xCenter += centerPoint.x;
		_yCenter += centerPoint.y;

		DrawEllipseInternal(textureSize, ellipseA, ellipseB, rotateAngle);	
	}

	public void DrawEllipse(int textureSizeX, int textureSizeY, float ellipseA, float ellipseB, float rotateAngle, Vector2 centerPoint)
	{
		CalcCenterPoint(textureSizeX, textureSizeY);

		_xCenter += centerPoint.x;
		_yCenter += centerPoint.y;

		DrawEllipseInternal(textureSizeX, textureSizeY, ellipseA, ellipseB, rotateAngle); 
	}

	public void DrawEllipse(int textureSize, float ellipseA, float rotateAngle, Vector2 ellipsePoint, Vector2 centerPoint)
	{
		CalcCenterPoint(textureSize);

		_xCenter += centerPoint.x;
		_yCenter += centerPoint.y;

		// B is solved so that ellipsePoint, measured against centerPoint, lies on the ellipse
		// edge.
		float ellipseB = CalcEllipseB(ellipsePoint.x, ellipsePoint.y, centerPoint.x, centerPoint.y, rotateAngle, ellipseA);

		DrawEllipseInternal(textureSize, ellipseA, ellipseB, rotateAngle);	
	}
	#endregion

	#region Private Methods
	//if textureSize = 100,then xCenter=yCenter = 50
	private void CalcCenterPoint(int textureSize)
	{
		_xCenter = textureSize / 2f;
		_yCenter = _xCenter;
	}

	private void CalcCenterPoint(int sizeX, int sizeY)
	{
		_xCenter = sizeX / 2f;
		_yCenter = sizeY / 2f;
	}

	/// <summary>
	/// Generates the ellipse texture.
	/// </summary>
	/// <param name="sizeX">Size x.</param>
	/// <param name="sizeY">Size y.</param>
	/// <param name="angle">Angle.</param>
	private void GenerateEllipseTexture(int sizeX, int sizeY, float angle)
	{
		int generation;
		lock (_generationLock)
		{
			generation = ++_generation;
			_isGenerateComplete = false;
		}
		Color[] colors = null;
		ThreadingUtilities.Run(() =>
			{
				colors = GetEllipseTextureColors(sizeX, sizeY, angle);
			},
			() =>
			{
				lock (_generationLock)
				{
					if (generation == _generation)
					{
						_generatedColors = colors;
						_isGenerateComplete = true;
					}
				}
			},
			null);
	}

	/// <summary>
	/// Create Color[] for generate texture
	/// </summary>
	/// <param name="sizeX">Size x.</param>
	/// <param name="sizeY">Size y.</param>
	/// <param name="angle">Angle.</param>
	private Color[] GetEllipseTextureColors(int sizeX, int sizeY, float angle)
	{
		Color[] colors = new Color[sizeX * sizeY];

		for (int j = 0; j < sizeY; j++)
		{
			for (int i = 0; i < sizeX; i++)
			{
				float result = CheckEllipsePoint(i, j,_xCenter,_yCenter, angle);

				Color col;

				// Points on or inside the edge get blue at 10% alpha; all others are fully
				// transparent. A NaN result fails this test and counts as outside.
				if (result <= 1)
				{
					col = new Color(0, 0, 1, 0.1f);
				}
				else
				{
					col = new Color(0, 0, 0, 0f);
				}

				// Row-major layout: row j starts at index j * sizeX.
				colors[j * sizeX + i] = col;
			}
		}
		return colors;
	}

	/// <summary>
	///  Calculate equation of ellipse for x,y, based on angle and center(h,k)
	///  ((x-h) * cos(a) + (y-k) * sin(a))^2 / A^2 + ((y-k) * cos(a) - (x-h) * sin(a))^2 / B^2 <= 1
	/// </summary>
	/// <returns>Value of the left side of the equation; the point is in the ellipse if it is not greater than 1.</returns>
	/// <param name="x">X of the point.</param>
	/// <param name="y">Y of the point.</param>
	/// <param name="h">X of the center.</param>
	/// <param name="k">Y of the center.</param>
	/// <param name="angle">Angle in degrees.</param>
	private float CheckEllipsePoint(float x, float y, float h, float k, float angle)
	{
		// Converts degrees to radians (pi / 180).
		float angleRadians = 0.017453292f * angle;
		// Example: with A = 20, B = 10, angle 0, a point 10 px right of center gives (10 / 20)^2 =
		// 0.25, which is inside.
		float result = Mathf.Pow(((x - h) * Mathf.Cos(angleRadians) + (y - k) * Mathf.Sin(angleRadians)) / _ellipseA, 2) + 
			Mathf.Pow(((y - k) * Mathf.Cos(angleRadians) - (x - h) * Mathf.Sin(angleRadians)) / _ellipseB, 2);
		return result;
	}

	//calculate b for x,y and radial alpha, where a is known
	public static float CalcEllipseB(float x, float y, float h, float k, float angle, float ellipseA)
	{
		float angleRadians = 0.017453292f * angle;
		// Squared rotated minor-axis offset of the point from the center.
		float minorOffsetSquared = Mathf.Pow((y - k) * Mathf.Cos(angleRadians) - (x - h) * Mathf.Sin(angleRadians), 2);
		float majorRemainder = 1 - Mathf.Pow(((x - h) * Mathf.Cos(angleRadians) + (y - k) * Mathf.Sin(angleRadians)) / ellipseA, 2);
		// From the ellipse equation, B = |v| / sqrt(1 - (u / A)^2). For example, A = 20, u = 10, v
		// = 6 gives sqrt(36 / 0.75), about 6.93. When |u| is at least A, the result is infinite or
		// NaN.
		return Mathf.Sqrt(minorOffsetSquared / majorRemainder);
	}
	#endregion
}
