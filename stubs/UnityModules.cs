// Stand-in for Unity's UI, navigation and scene modules (UnityEngine.UI, UnityEngine.AI, UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Slider : Behaviour
    {
        float current;
        public float value { get => current; set => current = Math.Clamp(value, 0f, 1f); }
    }

    public class Image : Behaviour { }

    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            event Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}

namespace UnityEngine.AI
{
    // There is no nav mesh here: the agent walks straight toward its destination, facing it.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 destination;
        public void SetDestination(Vector3 target) => destination = target;
        void Update()
        {
            if (transform.position == destination) return;
            transform.LookAt(destination);
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scenes of the build by index: the host registers what each one builds.
        public static readonly Dictionary<int, Action> scenes = new();

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Unload(false);
            scenes[sceneBuildIndex]();
        }
    }
}
