// Stand-in for the SmoothMoves bone-animation plug-in: BoneAnimation, its clips and their user and collider triggers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
    [Serializable]
    public class UserTrigger
    {
        public float frame;
        public string tag;
    }

    // A box (centre and size relative to the animation's transform) live from frame to endFrame.
    [Serializable]
    public class ColliderTrigger
    {
        public float frame, endFrame;
        public string tag;
        public Vector3 center, size;
    }

    [Serializable]
    public class BoneAnimationClip
    {
        public string name;
        public float fps = 30;
        public float frameCount;
        public bool loop;
        public List<UserTrigger> userTriggers = new List<UserTrigger>();
        public List<ColliderTrigger> colliderTriggers = new List<ColliderTrigger>();

        public BoneAnimationClip() { }

        // length, and the trigger times below, in seconds at the given fps.
        public BoneAnimationClip(string name, float length, bool loop, float fps = 30)
        {
            this.name = name;
            this.fps = fps;
            this.loop = loop;
            frameCount = length * fps;
        }

        public float length { get { return frameCount / fps; } }

        public BoneAnimationClip AddUserTrigger(float time, string tag)
        {
            userTriggers.Add(new UserTrigger { frame = time * fps, tag = tag });
            return this;
        }

        public BoneAnimationClip AddColliderTrigger(float time, float endTime, string tag, Vector3 center, Vector3 size)
        {
            colliderTriggers.Add(new ColliderTrigger { frame = time * fps, endFrame = endTime * fps, tag = tag, center = center, size = size });
            return this;
        }
    }

    [Serializable]
    public class BoneTextureSwap
    {
        public string bone, originalAtlas, originalTexture, newAtlas, newTexture;
    }

    public class UserTriggerEvent
    {
        public string tag;
    }

    public class ColliderTriggerEvent
    {
        public enum TRIGGER_TYPE { TRIGGER_ENTER, STAY }

        public string tag;
        public TRIGGER_TYPE triggerType;
        public Collider otherCollider;
    }

    public delegate void UserTriggerDelegate(UserTriggerEvent userTriggerEvent);
    public delegate void ColliderTriggerDelegate(ColliderTriggerEvent colliderTriggerEvent);

    [RequireComponent(typeof(Animation)), RequireComponent(typeof(MeshRenderer))]
    public class BoneAnimation : MonoBehaviour
    {
        public List<BoneAnimationClip> clips = new List<BoneAnimationClip>();
        public List<BoneTextureSwap> textureSwaps = new List<BoneTextureSwap>();
        public Color mMeshColor = Color.white;
        public bool updateColors;

        BoneAnimationClip current;
        float frame;
        bool playing;
        UserTriggerDelegate userDelegates;
        ColliderTriggerDelegate colliderDelegates;
        Dictionary<ColliderTrigger, List<Collider>> inside = new Dictionary<ColliderTrigger, List<Collider>>();

        public bool isPlaying { get { return playing; } }

        public int GetClipCount() { return clips.Count; }

        public BoneAnimationClip this[int index] { get { return clips[index]; } }

        public BoneAnimationClip this[string name] { get { return clips.Find(c => c.name == name); } }

        // A clip that is already playing goes on; otherwise it starts from its first frame.
        public void Play(string name)
        {
            BoneAnimationClip clip = this[name];
            if (clip == null)
            {
                Debug.Log("BoneAnimation " + this.name + ": no clip " + name);
                return;
            }
            if (playing && clip == current) return;
            current = clip;
            frame = 0;
            playing = true;
            inside.Clear();
        }

        /// <summary>
        /// Switches at once with no blending, while SmoothMoves cross-fades through the Animation
        /// component.
        /// </summary>
        public void CrossFade(string name) { Play(name); }

        public void RegisterUserTriggerDelegate(UserTriggerDelegate d) { userDelegates += d; }
        public void UnregisterUserTriggerDelegate(UserTriggerDelegate d) { userDelegates -= d; }
        public void RegisterColliderTriggerDelegate(ColliderTriggerDelegate d) { colliderDelegates += d; }
        public void UnregisterColliderTriggerDelegate(ColliderTriggerDelegate d) { colliderDelegates -= d; }

        /// <summary>
        /// Only stores the colour and nothing is drawn, while SmoothMoves tints the mesh.
        /// </summary>
        public void SetMeshColor(Color color) { mMeshColor = color; }

        /// <summary>
        /// Only records the swap and no texture changes, while SmoothMoves draws the bone with the
        /// new texture.
        /// </summary>
        public void SwapBoneTexture(string bone, string originalAtlas, string originalTexture, string newAtlas, string newTexture)
        {
            textureSwaps.RemoveAll(s => s.bone == bone && s.originalTexture == originalTexture);
            textureSwaps.Add(new BoneTextureSwap { bone = bone, originalAtlas = originalAtlas, originalTexture = originalTexture, newAtlas = newAtlas, newTexture = newTexture });
        }

        /// <summary>
        /// Only a frame counter advances and no bone moves, while SmoothMoves drives the bones
        /// through the Animation component.
        /// </summary>
        void Update()
        {
            if (!playing) return;
            BoneAnimationClip clip = current;
            float from = frame;
            frame += Time.deltaTime * clip.fps;
            if (frame >= clip.frameCount)
            {
                if (!clip.loop || clip.frameCount <= 0)
                {
                    frame = clip.frameCount;
                    playing = false;
                    if (FireUserTriggers(clip, from, frame, true)) CheckColliders(clip, from);
                    return;
                }
                if (!FireUserTriggers(clip, from, clip.frameCount, false)) return;
                frame %= clip.frameCount;
                from = 0;
                inside.Clear();
            }
            if (FireUserTriggers(clip, from, frame, false)) CheckColliders(clip, from);
        }

        // Raises the triggers in [from, to) (to included at a clip's end); false once a delegate changed the clip.
        bool FireUserTriggers(BoneAnimationClip clip, float from, float to, bool end)
        {
            foreach (UserTrigger t in clip.userTriggers.ToArray())
            {
                if (t.frame < from || t.frame > to || (t.frame == to && !end) || userDelegates == null) continue;
                userDelegates(new UserTriggerEvent { tag = t.tag });
                if (Changed(clip)) return false;
            }
            return true;
        }

        // Each live box reports the enabled, active colliders it overlaps: TRIGGER_ENTER the first time, then STAY.
        void CheckColliders(BoneAnimationClip clip, float from)
        {
            if (colliderDelegates == null) return;
            foreach (ColliderTrigger t in clip.colliderTriggers.ToArray())
            {
                List<Collider> before;
                inside.TryGetValue(t, out before);
                if (t.frame > frame || t.endFrame < from)
                {
                    inside.Remove(t);
                    continue;
                }
                Vector3 scale = transform.lossyScale;
                Bounds box = new Bounds(transform.position + Vector3.Scale(t.center, scale),
                    new Vector3(Mathf.Abs(t.size.x * scale.x), Mathf.Abs(t.size.y * scale.y), Mathf.Abs(t.size.z * scale.z)));
                List<Collider> now = new List<Collider>();
                // Tests the box against the bounds of every enabled, active collider each frame,
                // with no physics, while SmoothMoves reports through trigger colliders on its
                // bones.
                foreach (Collider c in FindObjectsOfType<Collider>())
                    if (c.enabled && c.gameObject.activeInHierarchy && box.Intersects(c.bounds))
                        now.Add(c);
                inside[t] = now;
                foreach (Collider c in now)
                {
                    if (colliderDelegates == null) return;
                    bool stay = before != null && before.Contains(c);
                    colliderDelegates(new ColliderTriggerEvent { tag = t.tag, otherCollider = c,
                        triggerType = stay ? ColliderTriggerEvent.TRIGGER_TYPE.STAY : ColliderTriggerEvent.TRIGGER_TYPE.TRIGGER_ENTER });
                    if (Changed(clip)) return;
                }
            }
        }

        bool Changed(BoneAnimationClip clip)
        {
            return current != clip || !enabled || !gameObject.activeInHierarchy;
        }
    }
}
