// Stands in for Unity's Rendering API and HauntedPSX's tonemapper for this project: a volume whose
// profile holds components. Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class VolumeComponent : Object
    {
    }

    public sealed class FloatParameter
    {
        public float value;

        public FloatParameter(float value)
        {
            this.value = value;
        }
    }

    public sealed class VolumeProfile : Object
    {
        private readonly List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = (T)components.Find(c => c is T);
            return component != null;
        }

        public T Add<T>() where T : VolumeComponent, new()
        {
            T component = new T();
            components.Add(component);
            return component;
        }
    }

    public sealed class Volume : Behaviour
    {
        private VolumeProfile ownProfile;

        public VolumeProfile profile => ownProfile ??= new VolumeProfile();
    }
}

namespace HauntedPSX.RenderPipelines.PSX.Runtime
{
    public sealed class TonemapperVolume : UnityEngine.Rendering.VolumeComponent
    {
        public UnityEngine.Rendering.FloatParameter saturation = new UnityEngine.Rendering.FloatParameter(0f);
    }
}
