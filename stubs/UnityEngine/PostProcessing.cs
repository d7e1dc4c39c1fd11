// Plain stand-in for Unity's post-processing stack (not the stack itself): the camera component
// that draws the boost screen effect. There is no renderer, so it only takes its material from the
// project's MaterialFactory when enabled and disposes the factory when disabled.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public const string UberShader = "Hidden/Post FX/Uber Shader";

        public Material uberMaterial;
        MaterialFactory m_MaterialFactory;

        void OnEnable()
        {
            m_MaterialFactory = new MaterialFactory();
            uberMaterial = m_MaterialFactory.Get(UberShader);
        }

        void OnDisable()
        {
            m_MaterialFactory.Dispose();
        }
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }
    }
}
