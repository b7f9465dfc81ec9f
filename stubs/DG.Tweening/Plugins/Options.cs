// Small replacement for DOTween: the plug-in option types that name a tween's kind. They carry no options.

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions
    {
    }

    public struct FloatOptions : IPlugOptions
    {
    }

    public struct VectorOptions : IPlugOptions
    {
    }

    public struct ColorOptions : IPlugOptions
    {
    }
}
