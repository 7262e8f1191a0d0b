// Stand-in for Unity's render pipeline packages (UnityEngine.Rendering and UnityEngine.Rendering.Universal), not Unity:
// a volume's profile keeps the post-processing effects and their values; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public class VolumeComponent { }
    public class VolumeParameter<T>
    {
        public T value;
    }
    public class VolumeProfile : ScriptableObject
    {
        readonly List<VolumeComponent> components = new List<VolumeComponent>();
        /// <summary>
        /// The overrides argument is ignored and a repeated type is simply added again, whereas
        /// Unity's VolumeProfile.Add throws on a type already present.
        /// </summary>
        public T Add<T>(bool overrides = false) where T : VolumeComponent, new()
        {
            var component = new T();
            components.Add(component);
            return component;
        }
        public bool TryGet<T>(out T component) where T : VolumeComponent => (component = components.OfType<T>().FirstOrDefault()) != null;
    }
    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class FilmGrain : VolumeComponent { public VolumeParameter<float> intensity = new VolumeParameter<float>(); }
    public class ColorAdjustments : VolumeComponent { public VolumeParameter<float> saturation = new VolumeParameter<float>(); }
    public class PaniniProjection : VolumeComponent { public VolumeParameter<float> distance = new VolumeParameter<float>(); }
    public class ChromaticAberration : VolumeComponent { public VolumeParameter<float> intensity = new VolumeParameter<float>(); }
    public class LensDistortion : VolumeComponent { public VolumeParameter<float> intensity = new VolumeParameter<float>(); }
}
