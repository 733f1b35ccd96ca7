// Stand-in for the Spine runtime (a renderer, not rebuilt): a skeleton only keeps the name of its skin.
using UnityEngine;

namespace Spine
{
    public class Skin
    {
        public string Name;
    }

    public class Skeleton
    {
        public Skin Skin;
        public void SetSkin(string skinName) { Skin = new Skin { Name = skinName }; }
    }
}

namespace Spine.Unity
{
    public class SkeletonMecanim : MonoBehaviour
    {
        Skeleton _skeleton;
        public Skeleton skeleton { get { return _skeleton ?? (_skeleton = new Skeleton()); } }
    }
}
