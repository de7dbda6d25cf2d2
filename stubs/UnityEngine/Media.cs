// Stand-in for the engine's Animator, rendering, audio and UI components. Nothing is drawn or heard:
// each holds what the scripts set so the host can read it. The Animator runs no controller; the
// host sets the name of its current state. An AudioSource's time runs while it plays; at the
// clip's end it goes back to 0 and, unless the clip loops, the source stops.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] public readonly List<string> triggers = new List<string>();
        public string state = "";

        public void SetTrigger(string name)
        {
            // Triggers only pile up here for tests to read; Unity's Animator clears a trigger once
            // a transition uses it, but this list never loses one.
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            // A name that was never set gives false silently in this stub; Unity's Animator also
            // gives false but logs a warning that the parameter does not exist.
            return parameters.TryGetValue(name, out value) && (bool)value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name)
        {
            return name == state;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class LineRenderer : Component
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];

        /// <summary>
        /// Blends linearly between the colour keys around time.
        /// </summary>
        public Color Evaluate(float time)
        {
            var keys = colorKeys.OrderBy(k => k.time).ToArray();
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    return Color.Lerp(keys[i - 1].color, keys[i].color, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
                }
            }
            return keys.Length == 0 ? Color.white : keys[keys.Length - 1].color;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channels and stream arguments are ignored; only the name and the length in
            // seconds, samples over frequency, are kept.
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public float time;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0f;
            isPlaying = clip != null;
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying)
            {
                return;
            }
            time += seconds;
            if (time >= clip.length)
            {
                time = loop ? time - clip.length : 0f;
                isPlaying = loop;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Sprite[] sprites;

        public SpriteAtlas(params Sprite[] sprites)
        {
            this.sprites = sprites;
        }

        public Sprite GetSprite(string name)
        {
            return sprites.FirstOrDefault(s => s.name == name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }
}
