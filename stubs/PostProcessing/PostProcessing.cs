// Stand-in for Unity's Post Processing Stack v1: PostProcessingBehaviour and GraphicsUtils.Destroy.
// Not Unity: no effect is rendered; the behaviour is a component to switch on and off (see README, stubs/).
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }
    }
}
