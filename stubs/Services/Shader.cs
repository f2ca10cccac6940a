// Stand-in for UnityEngine.Shader (no Unity here): only a name to make a Material from; there is no shader code.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

        Shader()
        {
        }

        /// <summary>The shader of that name; there are no shader files here, so every name is one (the same object each time).</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if(!sShaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                sShaders[name] = shader;
            }
            return shader;
        }

        internal static void StandInReset()
        {
            sShaders.Clear();
        }
    }
}
