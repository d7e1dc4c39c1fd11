/*
 * Caches one post-processing Material per shader name. Each material is built on its first request
 * and reused by later Get calls, and Dispose destroys them all.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            // On a cache miss Shader.Find looks up the shader; an unknown name throws, and nothing
            // is cached.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                var materialInstance = new Material(shader);

                // Names the material after the last path segment, e.g. "Hidden/Post FX/Bloom"
                // gives "PostFX - Bloom". A name without '/' is used whole, since LastIndexOf
                // returns -1.
                materialInstance.name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1));
                // DontSave keeps the material out of saved scenes, so Dispose has to destroy it.
                materialInstance.hideFlags = HideFlags.DontSave;

                material = materialInstance;
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var mat in m_Materials.Values)
                GraphicsUtils.Destroy(mat);

            // Clearing makes later Get calls build fresh materials instead of returning destroyed
            // ones.
            m_Materials.Clear();
        }
    }
}
