// Stand-in for spine-unity (namespace Spine.Unity and its Modules): the components that hold a blank skeleton
// (SkeletonRenderer, SkeletonAnimation, SkeletonGraphic), the data assets and the inspector attributes. The
// animated components advance their AnimationState in Update by Time.deltaTime * timeScale; nothing is drawn.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

    /// <summary>A component that animates a skeleton.</summary>
    public interface ISkeletonAnimation
    {
    }

    /// <summary>An atlas asset (no atlas pages in the stand-in).</summary>
    public class AtlasAsset : ScriptableObject
    {
    }

    /// <summary>The skeleton data asset: its data is a blank skeleton (see Spine.SkeletonData), made once.</summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        public AtlasAsset[] atlasAssets = new AtlasAsset[0];
        public TextAsset skeletonJSON;
        private SkeletonData skeletonData;

        /// <summary>The asset's skeleton data; overrideExisting makes a fresh one.</summary>
        public SkeletonData GetSkeletonData(bool overrideExisting)
        {
            if (skeletonData == null || overrideExisting)
            {
                skeletonData = new SkeletonData(skeletonJSON != null ? skeletonJSON.name : name);
            }
            return skeletonData;
        }
    }

    /// <summary>
    /// Holds a Skeleton made from skeletonDataAsset (a blank one when the field is empty). Initialize runs in Awake
    /// and again when asked with overwrite.
    /// </summary>
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public bool clearStateOnDisable;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] internal bool valid;

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return skeletonDataAsset; }
        }

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }

        protected virtual void OnDisable()
        {
            if (clearStateOnDisable && valid)
            {
                ClearState();
            }
        }

        /// <summary>Builds the skeleton (with initialSkinName as its skin) unless built already and not overwrite.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite)
            {
                return;
            }
            skeleton = new Skeleton(SkeletonRendererData.Of(skeletonDataAsset));
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
            {
                skeleton.SetSkin(skeleton.Data.FindSkin(initialSkinName));
            }
            valid = true;
        }

        /// <summary>Back to the setup pose.</summary>
        public virtual void ClearState()
        {
            if (skeleton != null)
            {
                skeleton.SetToSetupPose();
            }
        }
    }

    internal static class SkeletonRendererData
    {
        /// <summary>The asset's data, or a blank skeleton's own when there is no asset.</summary>
        internal static SkeletonData Of(SkeletonDataAsset asset)
        {
            return asset != null ? asset.GetSkeletonData(false) : new SkeletonData("blank");
        }
    }

    /// <summary>
    /// A skeleton animated by an AnimationState. Update advances it by Time.deltaTime * timeScale; AnimationName
    /// and loop give the animation set on Initialize.
    /// </summary>
    public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
    {
        [NonSerialized] public Spine.AnimationState state;
        public float timeScale = 1f;
        [SerializeField] private bool loop;
        [SerializeField] private string _animationName;

        public event UpdateBonesDelegate UpdateLocal;

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        /// <summary>The name playing on track 0 (null when none); setting plays it there (with loop), null clears.</summary>
        public string AnimationName
        {
            get
            {
                if (!valid)
                {
                    return _animationName;
                }
                TrackEntry entry = state.GetCurrent(0);
                return entry != null ? entry.animation.name : null;
            }
            set
            {
                _animationName = value;
                if (!valid)
                {
                    return;
                }
                TrackEntry entry = state.GetCurrent(0);
                if (string.IsNullOrEmpty(value))
                {
                    state.ClearTracks();
                }
                else if (entry == null || entry.animation.name != value || entry.loop != loop)
                {
                    state.SetAnimation(0, value, loop);
                }
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite)
            {
                return;
            }
            base.Initialize(overwrite);
            state = new Spine.AnimationState(skeleton.Data);
            if (!string.IsNullOrEmpty(_animationName))
            {
                state.SetAnimation(0, _animationName, loop);
            }
        }

        /// <summary>Empties the tracks and goes back to the setup pose.</summary>
        public override void ClearState()
        {
            if (state != null)
            {
                state.ClearTracks();
            }
            base.ClearState();
        }

        protected virtual void Update()
        {
            Update(Time.deltaTime);
        }

        /// <summary>Advances the animation by deltaTime * timeScale seconds, then poses the bones.</summary>
        public virtual void Update(float deltaTime)
        {
            if (!valid)
            {
                return;
            }
            state.Update(deltaTime * timeScale);
            if (UpdateLocal != null)
            {
                UpdateLocal(this);
            }
            skeleton.UpdateWorldTransform();
        }
    }

    /// <summary>A skeleton animated on a UI canvas; like SkeletonAnimation, with its own skeletonDataAsset. The
    /// animation set in the scene (startingAnimation, startingLoop) plays on track 0 from Initialize.</summary>
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic, ISkeletonAnimation
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        private Skeleton skeleton;
        private Spine.AnimationState state;

        public event UpdateBonesDelegate UpdateLocal;

        private bool IsValid
        {
            get { return skeleton != null && state != null; }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
            set { skeleton = value; }
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }

        /// <summary>Builds the skeleton and a new AnimationState unless built already and not overwrite.</summary>
        public void Initialize(bool overwrite)
        {
            if (IsValid && !overwrite)
            {
                return;
            }
            skeleton = new Skeleton(SkeletonRendererData.Of(skeletonDataAsset));
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
            {
                skeleton.SetSkin(skeleton.Data.FindSkin(initialSkinName));
            }
            state = new Spine.AnimationState(skeleton.Data);
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                state.SetAnimation(0, startingAnimation, startingLoop);
            }
        }

        /// <summary>Rebuilds the mesh (nothing is drawn in the stand-in).</summary>
        public void UpdateMesh()
        {
        }

        protected virtual void Update()
        {
            Update(Time.deltaTime);
        }

        /// <summary>Advances the animation by deltaTime * timeScale seconds, then poses the bones.</summary>
        public virtual void Update(float deltaTime)
        {
            if (!IsValid)
            {
                return;
            }
            state.Update(deltaTime * timeScale);
            if (UpdateLocal != null)
            {
                UpdateLocal(this);
            }
            skeleton.UpdateWorldTransform();
        }
    }

    /// <summary>Bone helpers between skeleton space and the Unity transform holding the skeleton.</summary>
    public static class SkeletonExtensions
    {
        /// <summary>The bone's position in world space (skeleton space is the transform's local space).</summary>
        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGOTransform)
        {
            return spineGOTransform.TransformPoint(new Vector3(bone.worldX, bone.worldY, 0f));
        }

        /// <summary>Sets the bone's local x and y.</summary>
        public static void SetPosition(this Bone bone, Vector3 position)
        {
            bone.x = position.x;
            bone.y = position.y;
        }
    }

    /// <summary>Base of the inspector attributes that name skeleton parts.</summary>
    public abstract class SpineAttributeBase : PropertyAttribute
    {
        public string dataField = "";
        public string startsWith = "";
        public bool includeNone = true;
        public bool fallbackToTextField;
    }

    /// <summary>Marks a string field as an animation name of the skeleton (inspector only).</summary>
    public class SpineAnimation : SpineAttributeBase
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.includeNone = includeNone;
            this.fallbackToTextField = fallbackToTextField;
        }
    }

    /// <summary>Marks a string field as an event name of the skeleton (inspector only).</summary>
    public class SpineEvent : SpineAttributeBase
    {
        public bool audioOnly;

        public SpineEvent(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false, bool audioOnly = false)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.includeNone = includeNone;
            this.fallbackToTextField = fallbackToTextField;
            this.audioOnly = audioOnly;
        }
    }

    /// <summary>Marks a string field as a bone name of the skeleton (inspector only).</summary>
    public class SpineBone : SpineAttributeBase
    {
        public SpineBone(string startsWith = "", bool includeNone = true, string dataField = "", bool fallbackToTextField = false)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.includeNone = includeNone;
            this.fallbackToTextField = fallbackToTextField;
        }
    }
}

namespace Spine.Unity.Modules
{
    /// <summary>Leaves fading copies of the skeleton behind while enabled (nothing is drawn in the stand-in).</summary>
    public class SkeletonGhost : MonoBehaviour
    {
        public Color32 color = new Color32(255, 255, 255, 0);
    }
}

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class SkinUtilities
    {
        /// <summary>Copies the source skin's attachments into destination (blank skins hold none, so nothing moves).</summary>
        public static void CopyTo(this Skin source, Skin destination, bool overwrite, bool cloneAttachments, bool cloneMeshesAsLinked = true)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }
        }
    }
}
