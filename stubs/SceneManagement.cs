// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built by the builders in Engine.Scenes.
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    static string active;

    // Destroys the loaded scene's objects and builds the named scene with its registered builder.
    public static void LoadScene(string sceneName)
    {
        Engine.Objects.ToList().ForEach(Engine.Remove);
        active = sceneName;
        Engine.Scenes[sceneName]();
    }

    public static Scene GetActiveScene() => new Scene { name = active };
}
