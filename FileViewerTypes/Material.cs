/*
 * Material holds a material's colours, display flags and a list of textures. Textures are only
 * created, loaded or deleted when glRenderer.Glb.BlendAlphaChannel is false. TextureCount is kept
 * equal to the list length by CreateTexture, RemoveTexture and ClearTextures. MaterialCollection
 * finds materials by index or by name. MaterialServices wraps a single static collection, so every
 * instance sees the same materials.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using FileViewerTypes;
using GeometryInterface;
using TextureLib;

public partial class Material : IMaterial
{
	#region variables and properties
	private Single m_version;
	private string m_name;
	private int m_twoSided;
	private Single m_opacity;

	private Vector3 m_Ambient;
	private Vector3 m_Diffuse;
	private Vector3 m_Specular;
	private Vector3 m_Emissive;
	private Single m_Shininess;
	private uint m_NumTextures;
	private Single m_alphaMaskAmnt;
	private bool m_bMatSpecShow;
	private bool m_bMatWireShow;
	private bool m_bMatFacetedShow;
	/// <summary>
	/// Typed as ITexture, but DeleteTextures, LoadTextures, CurTextureID and CurGLTexture cast its
	/// items to GLTexture.
	/// </summary>
	public List<ITexture> TextureList;


	public Material()
	{
		// The list must exist before SetProperties, which reads its count and goes through
		// CurTextureID.
		TextureList = new List<ITexture>();
		SetProperties();
	}

	/// <summary>
	/// Returns a new GLTexture added to the list, or null with nothing added when BlendAlphaChannel
	/// is true; either way TextureCount is brought back in line with the list.
	/// </summary>
	public virtual ITexture CreateTexture()
	{
		ITexture result;
		result = null;
		if (glRenderer.Glb.BlendAlphaChannel == false)
		{
			result = new GLTexture();
			this.TextureList.Add(result);
		}
		this.TextureCount = this.TextureList.Count;
		return result;
	}

	/// <summary>
	/// Each texture frees its own GL texture; the list itself is left as it is.
	/// </summary>
	public void DeleteTextures()
	{
		int i;
		GLTexture texture = null;
		i = 0;
		for (i = 0; i < TextureList.Count; i++)
		{
			if (glRenderer.Glb.BlendAlphaChannel == false)
			{
				texture = (GLTexture) this.TextureList[i];
				if (texture != null)
				{
					texture.DeleteTextures();
				}
			}
		}
		return;
	}


	public virtual Single Version
	{
		get
		{
			Single result = this.m_version;
			return result;
		}
		set
		{
			this.m_version = value;
		}
	}


	public virtual string Name
	{
		get
		{
			string result = this.m_name;
			return result;
		}
		set
		{
			this.m_name = value;
		}
	}


	public virtual int TwoSided
	{
		get
		{
			int result = this.m_twoSided;
			return result;
		}
		set
		{
			this.m_twoSided = value;
		}
	}

	public virtual Single Opacity
	{
		get
		{
			Single result = this.m_opacity;
			return result;
		}
		set
		{
			this.m_opacity = value;
		}
	}


	public Vector3 AmbientColor
	{
		get
		{
			Vector3 result = this.m_Ambient;
			return result;
		}
		set
		{
			this.m_Ambient = value;
		}
	}
	public virtual void SetAmbientColor(float r, float g, float b)
	{
		m_Ambient = new Vector3(r, g, b);
	}


	public Vector3 DiffuseColor
	{
		get
		{
			Vector3 result = this.m_Diffuse;
			return result;
		}
		set
		{
			this.m_Diffuse = value;
		}
	}
	public virtual void SetDiffuseColor(float r, float g, float b)
	{
		m_Diffuse = new Vector3(r, g, b);
	}


	public Vector3 SpecularColor
	{
		get
		{
			Vector3 result = this.m_Specular;
			return result;
		}
		set
		{
			this.m_Specular = value;
		}
	}
	public virtual void SetSpecularColor(float r, float g, float b)
	{
		m_Specular = new Vector3(r, g, b);
	}


	public bool ShowFaceted
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = this.m_bMatFacetedShow;
			return result;
		}
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			this.m_bMatFacetedShow = value;
		}
	}


	public bool ShowWire
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = this.m_bMatWireShow;
			return result;
		}
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			this.m_bMatWireShow = value;
		}
	}


	public bool ShowSpecular
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = this.m_bMatSpecShow;
			return result;
		}
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			this.m_bMatSpecShow = value;
		}
	}


	public Vector3 EmissiveColor
	{
		get
		{
			Vector3 result = this.m_Emissive;
			return result;
		}
		set
		{
			this.m_Emissive = value;
		}

	}
	public virtual void SetEmissiveColor(float r, float g, float b)
	{
		m_Emissive = new Vector3(r, g, b);
	}


	public virtual Single Shininess
	{
		get
		{
			Single result = this.m_Shininess;
			return result;
		}
		set
		{
			this.m_Shininess = value;
		}
	}
	/// <summary>
	/// Stored as uint; the casts both ways keep -1 as -1, while other negative values pass through
	/// uint.MaxValue-range numbers.
	/// </summary>
	public virtual int TextureCount
	{
		get
		{
			int result = (int)this.m_NumTextures;
			return result;
		}
		set
		{
			this.m_NumTextures = (uint)value;
		}
	}


	/// <summary>
	/// The GL id of the first texture only, or -1 when there is none; setting it with an empty list
	/// does nothing.
	/// </summary>
	public virtual int CurTextureID
	{
		get
		{
			int result;
			if (this.TextureList.Count <= 0)
			{
				result = -1;
			}
			else
			{
				GLTexture glt = (GLTexture) this.TextureList[0];
				result = (int) glt.GLTextureID;
			}
			return result;
		}
		set
		{
			if (this.TextureList.Count > 0)
			{
				GLTexture glt = (GLTexture) this.TextureList[0];
				glt.GLTextureID = (uint) value;
			}
			return ;
		}
	}


	/// <summary>
	/// The first texture as a GLTexture, or null when empty; the setter replaces only an existing
	/// first entry.
	/// </summary>
	public virtual GLTexture CurGLTexture
	{
		get
		{
			GLTexture result;
			if (this.TextureList.Count <= 0)
			{
				result = null;
			}
			else
			{
				result = (GLTexture) this.TextureList[0];
			}
			return result;
		}
		set
		{
			if (this.TextureList.Count > 0)
			{
				this.TextureList[0] = value;
			}
			return ;
		}
	}

	#endregion
	/// <summary>
	/// Loads each texture and drops any that fail to load. After a removal i steps back, because
	/// the next texture has shifted into slot i. With [A, B, C] and B failing at i = 1, the loop
	/// reaches 1 again and finds C.
	/// </summary>
	public void LoadTextures()
	{
		int i;
		bool bResult = false;
		for (i = 0; i < TextureList.Count; i++)
		{
			if (glRenderer.Glb.BlendAlphaChannel == false)
			{
				bResult = ((GLTexture) TextureList[i]).LoadTexture();
				if (bResult == false)
				{
					RemoveTexture(TextureList[i]);
					i--;
				}
			}
		}
		return;
	}


	public virtual void ClearTextures()
	{
		this.TextureList.Clear();
		this.TextureCount = 0;
		this.CurTextureID = -1;
		return;
	}


	/// <summary>
	/// List.Remove takes out the first matching entry only; the count is then reset from the list.
	/// </summary>
	public virtual void RemoveTexture(ITexture a)
	{
		this.TextureList.Remove(a);
		this.TextureCount = this.TextureList.Count;
		return;
	}

	/// <summary>
	/// All four colours start as (1, 0, 1), red plus blue, until an importer sets them; shininess
	/// and opacity keep their zero defaults.
	/// </summary>
	private void SetProperties()
	{
		Single r, g, b;
		r = 1.0f;
		g = 0.0f;
		b = 1.0f;
		this.TextureCount = this.TextureList.Count;
		this.CurTextureID = -1;
		m_Ambient = new Vector3(r, g, b);
		m_Diffuse = new Vector3(r, g, b);
		m_Specular = new Vector3(r, g, b);
		m_Emissive = new Vector3(r, g, b);
		return;
	}
}

[DefaultMember("Item")]
public class MaterialCollection : System.Collections.CollectionBase
{
	public MaterialCollection()
	{
	}


	public void Add(Material materialToAdd)
	{
		List.Add(materialToAdd);
		return;
	}


	/// <summary>
	/// Index of this material in the list, or -1 if it is absent.
	/// </summary>
	public int GetMaterialIndex(Material material)
	{
		int index = List.IndexOf(material);
		return index;
	}


	/// <summary>
	/// Any index outside 0..Count-1 gives null, not an exception.
	/// </summary>
	public Material GetMaterial(int materialIndex)
	{
		Material result;
		if (0 <= materialIndex && materialIndex < List.Count)
		{
			result = (Material) List[materialIndex];
		}
		else
		{
			result = null;
		}
		return result;
	}
	/// <summary>
	/// The loop does not stop at a match, so with duplicate names the last one wins: for names [a,
	/// b, a], "a" returns the third with matIndex 2. The comparison is case-sensitive, and matIndex
	/// is untouched when nothing matches.
	/// </summary>
	public Material GetMaterial(string matName, ref int matIndex)
	{
		int i;
		string material_name;
		Material mat = null;
		material_name = null;
		mat = null;
		for (i = 0; i < List.Count; i++)
		{
			material_name = ((Material)List[i]).Name;
			if (material_name != null && material_name.Equals(matName))
			{
				matIndex = i;
				mat = (Material) List[i];
			}
		}
		return mat;
	}


	public void Remove(Material materialToRemove)
	{
		List.Remove(materialToRemove);
		return;
	}
}

public class MaterialServices
{
	public MaterialServices()
	{
	}

	/// <summary>
	/// Static, so every MaterialServices instance reads and changes the same collection, and the
	/// AvailableMaterials setter swaps it for all of them.
	/// </summary>
	private static MaterialCollection materialCollection = new MaterialCollection();
	public MaterialCollection AvailableMaterials
	{
		get
		{
			MaterialCollection result = materialCollection;
			return result;
		}
		set
		{
			materialCollection = value;
		}
	}
	public int MaterialCount
	{
		get
		{
			int result = MaterialServices.materialCollection.Count;
			return result;
		}
	}


	public void AddTextureMaterial(string a)
	{
		return;
	}


	public void Add(Material materialToAdd)
	{
		MaterialServices.materialCollection.Add(materialToAdd);
		return;
	}


	public void Remove(Material materialToRemove)
	{
		MaterialServices.materialCollection.Remove(materialToRemove);
		return;
	}


	/// <summary>
	/// Delegates to the shared collection, so the last material with a matching name is the one
	/// returned.
	/// </summary>
	public Material GetMaterial(string matName, ref int matIndex)
	{
		Material material = null;
		material = MaterialServices.materialCollection.GetMaterial(matName, ref matIndex);
		return material;
	}


	/// <summary>
	/// Out-of-range indices yield null, as in MaterialCollection.GetMaterial.
	/// </summary>
	public Material GetMaterialByIndex(int materialIndex)
	{
		Material result = MaterialServices.materialCollection.GetMaterial(materialIndex);
		return result;
	}


	public int GetMaterialIndex(Material material)
	{
		int result = MaterialServices.materialCollection.GetMaterialIndex(material);
		return result;
	}
}
