// Stand-in for the 2D Toolkit (tk2d) plug-in: sprite collections read from the placeholder art
// lists, sprites, text meshes, the camera and the sprite made from a texture. Written from how the
// game calls them; not the plug-in's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
	public Vector2 size;
	public bool Valid { get { return !string.IsNullOrEmpty(name); } }
}

/// <summary>A named list of sprite definitions, read from a Resources/Collections list: one sprite a
/// line, its name then its width and height.</summary>
public class tk2dSpriteCollectionData : UnityEngine.Object
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	internal static tk2dSpriteCollectionData Read(string[] sLines)
	{
		List<tk2dSpriteDefinition> pDefinitions = new List<tk2dSpriteDefinition>();
		foreach (string sLine in sLines.Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
		{
			string[] sParts = sLine.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			pDefinitions.Add(new tk2dSpriteDefinition
			{
				name = string.Join(" ", sParts.Take(sParts.Length - 2)),
				size = new Vector2(float.Parse(sParts[sParts.Length - 2], CultureInfo.InvariantCulture), float.Parse(sParts[sParts.Length - 1], CultureInfo.InvariantCulture))
			});
		}
		return new tk2dSpriteCollectionData { spriteDefinitions = pDefinitions.ToArray() };
	}

	public int GetSpriteIdByName(string sName, int iDefault)
	{
		int iIndex = Array.FindIndex(spriteDefinitions, d => d.name == sName);
		return iIndex < 0 ? iDefault : iIndex;
	}

	public int GetSpriteIdByName(string sName) { return GetSpriteIdByName(sName, 0); }
}

public struct tk2dSpriteCollectionSize
{
	public static tk2dSpriteCollectionSize ForTk2dCamera() { return new tk2dSpriteCollectionSize(); }
}

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour, IDrawable
{
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public bool FlipX;
	public Anchor anchor = Anchor.MiddleCenter;

	public void SetSprite(tk2dSpriteCollectionData pCollection, int iSpriteId)
	{
		Collection = pCollection;
		spriteId = iSpriteId;
	}

	/// <summary>-1 for a name not in this sprite's collection.</summary>
	public int GetSpriteIdByName(string sName) { return Collection == null ? -1 : Collection.GetSpriteIdByName(sName, -1); }

	internal tk2dSpriteDefinition Definition
	{
		get { return Collection != null && spriteId >= 0 && spriteId < Collection.spriteDefinitions.Length ? Collection.spriteDefinitions[spriteId] : null; }
	}

	Vector3 IDrawable.LocalSize { get { return LocalSize(); } }
	Vector3 IDrawable.LocalOffset { get { return Vector3.zero; } }
	Color IDrawable.DrawColor { get { return color; } }
	string IDrawable.Describe() { return Definition == null ? "(no sprite)" : Definition.name; }

	internal virtual Vector3 LocalSize()
	{
		Vector2 vecSize = Definition == null ? Vector2.zero : Definition.size;
		return Vector3.Scale(new Vector3(vecSize.x, vecSize.y, 0), scale);
	}

	/// <summary>The sprite's box in its own space: centred, its size times the sprite scale.</summary>
	public Bounds GetBounds() { return new Bounds(Vector3.zero, LocalSize()); }

	public Bounds GetUntrimmedBounds() { return GetBounds(); }
}

public class tk2dSprite : tk2dBaseSprite { }

/// <summary>Shows a texture as a sprite: the location's background.</summary>
public class tk2dSpriteFromTexture : tk2dBaseSprite, IDrawable
{
	public Texture2D texture;

	public void Create(tk2dSpriteCollectionSize pSize, Texture2D pTexture, Anchor pAnchor)
	{
		texture = pTexture;
		anchor = pAnchor;
	}

	internal override Vector3 LocalSize()
	{
		return texture == null ? Vector3.zero : Vector3.Scale(new Vector3(texture.width, texture.height, 0), scale);
	}

	string IDrawable.Describe() { return texture == null ? "(no texture)" : texture.name; }
}

/// <summary>Text whose box grows with its text: 16 wide a character, 24 high a line, placed by
/// its anchor.</summary>
[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour, IDrawable
{
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public tk2dBaseSprite.Anchor anchor = tk2dBaseSprite.Anchor.MiddleCenter;

	public void Commit() { }

	Vector3 IDrawable.LocalSize
	{
		get
		{
			string[] sLines = (text ?? "").Split('\n');
			return Vector3.Scale(new Vector3(16 * sLines.Max(l => l.Length), 24 * sLines.Length, 0), scale);
		}
	}

	Vector3 IDrawable.LocalOffset
	{
		get
		{
			Vector3 vecSize = ((IDrawable)this).LocalSize;
			int iAnchor = (int)anchor;
			return new Vector3((1 - iAnchor % 3) * vecSize.x / 2, (1 - iAnchor / 3) * vecSize.y / 2, 0);
		}
	}

	Color IDrawable.DrawColor { get { return color; } }
	string IDrawable.Describe() { return "\"" + (text ?? "").Replace("\n", "\\n") + "\""; }
}

/// <summary>The pixel-perfect camera; the object also holds the engine camera.</summary>
[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
	public static tk2dCamera Instance;

	private void Awake() { Instance = this; }

	public void UpdateCameraMatrix() { }
}

public class tk2dSpriteAnimator : Behaviour { }
