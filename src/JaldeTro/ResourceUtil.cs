/*
 * Loads a shader from a Resources path and builds a material from it only when the shader exists
 * and the current GPU supports it; otherwise CreateMaterial returns null.
 */
using UnityEngine;

namespace JaldeTro
{
	/// <summary>
	/// Tools for working resources in project.
	/// </summary>
	public class ResourceUtil
	{
		public static Material CreateMaterial(string shaderResource)
		{
			Material material = null;
			Shader shader = LoadShader(shaderResource);
			if (Debug.Verify(CheckShader(shader)))
			{
				material = new Material(shader);
				// HideAndDontSave keeps the material out of the hierarchy and scene saves, so
				// whoever holds it must destroy it.
				material.hideFlags = HideFlags.HideAndDontSave;
			}
			return material;
		}

		public static Shader LoadShader(string shaderResource)
		{
			return Resources.Load(shaderResource, typeof(Shader)) as Shader;
		}

		public static bool CheckShader(Shader shader)
		{
			return shader != null && shader.isSupported;
		}
	}
}
