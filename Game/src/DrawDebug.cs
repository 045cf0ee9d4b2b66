/*
 * Draws debug outlines with Debug.DrawLine, which by default shows a line for one frame, so
 * callers must redraw every frame. DrawRect(Rect) turns a UI rectangle into a center and size and
 * passes them to DrawRect(Vector3, ...), which outlines four corners in one z plane. DrawPoint
 * draws a marker around a position.
 */
using UnityEngine;

public class DrawDebug : CachedMonoBehaviour 
{
	/*! \brief Рисовать куб без поворота.
	 */

	public static void DrawCube(Vector3 pos, Color col, Vector3 scale)
	{
		// These are half extents, so each corner is pos ± scale/2 on every axis; scale (2, 2, 2)
		// puts the corners one unit from pos.
		Vector3 size = scale * 0.5f;
		// Corners 0–3 lie on the +z side and corners 4–7 on the −z side, listed in the same order
		// around each face.
		Vector3[] bounds =
		{
			pos + new Vector3(size.x, size.y, size.z),
			pos + new Vector3(size.x * -1f, size.y, size.z),
			pos + new Vector3(size.x * -1f, size.y * -1f, size.z),
			pos + new Vector3(size.x, size.y * -1f, size.z),
			
			pos + new Vector3(size.x, size.y, size.z * -1f),
			pos + new Vector3(size.x * -1f, size.y, size.z * -1f),
			pos + new Vector3(size.x * -1f, size.y * -1f, size.z * -1f),
			pos + new Vector3(size.x, size.y * -1f, size.z * -1f),
		};

		Debug.DrawLine(bounds[0], bounds[1], col);
		Debug.DrawLine(bounds[1], bounds[2], col);
		Debug.DrawLine(bounds[2], bounds[3], col);
		Debug.DrawLine(bounds[3], bounds[0], col);
	}

	/*! \brief Рисование прямоугольника для UI.
	 */

	public static void DrawRect(Rect rect, Color col)
	{
		// Rect x and y give the minimum corner, so the center is offset by half the size: rect
		// (10, 20, 100, 50) gives pos (60, 45, 0) and scale (100, 50, 0).
		Vector3 pos = new Vector3(rect.x + rect.width / 2f, rect.y + rect.height / 2f, 0f);
		Vector3 scale = new Vector3(rect.width, rect.height, 0f);

		DrawRect(pos, col, scale);
	}

	/*! \brief То же, что и DrawCube().
	 */

	public static void DrawRect(Vector3 pos, Color col, Vector3 scale)
	{
		// A scale.z of 0, as DrawRect(Rect) passes, puts all four corners at pos.z.
		Vector3 size = scale * 0.5f;
		Vector3[] bounds = 
		{
			pos + new Vector3(size.x, size.y, size.z),
			pos + new Vector3(size.x * -1f, size.y, size.z),
			pos + new Vector3(size.x * -1f, size.y * -1f, size.z),
			pos + new Vector3(size.x, size.y * -1f, size.z)
		};
		
		Debug.DrawLine(bounds[0], bounds[1], col);
		Debug.DrawLine(bounds[1], bounds[2], col);
		Debug.DrawLine(bounds[2], bounds[3], col);
		Debug.DrawLine(bounds[3], bounds[0], col);
	}
	
	/*! \brief Показать точку.
	 */

	public static void DrawPoint(Vector3 pos, Color col, float scale)
	{
		// Six tips, each at distance scale from pos, along ±Y, ±X and ±Z.
		Vector3[] bounds =
		{
			pos + Vector3.up * scale,
			pos - Vector3.up * scale,
			
			pos + Vector3.right * scale,
			pos - Vector3.right * scale,
			
			pos + Vector3.forward * scale,
			pos - Vector3.forward * scale
		};
		
		// First the three axis lines through pos, then the twelve edges that join the tips into an
		// octahedron.
		Debug.DrawLine(bounds[0], bounds[1], col);
		Debug.DrawLine(bounds[2], bounds[3], col);
		Debug.DrawLine(bounds[4], bounds[5], col);

		Debug.DrawLine(bounds[0], bounds[2], col);
		Debug.DrawLine(bounds[0], bounds[3], col);
		Debug.DrawLine(bounds[0], bounds[4], col);
		Debug.DrawLine(bounds[0], bounds[5], col);

		Debug.DrawLine(bounds[1], bounds[2], col);
		Debug.DrawLine(bounds[1], bounds[3], col);
		Debug.DrawLine(bounds[1], bounds[4], col);
		Debug.DrawLine(bounds[1], bounds[5], col);
		
		Debug.DrawLine(bounds[4], bounds[2], col);
		Debug.DrawLine(bounds[4], bounds[3], col);

		Debug.DrawLine(bounds[5], bounds[2], col);
		Debug.DrawLine(bounds[5], bounds[3], col);
	}
}
