// Stand-in for MediaKit's video player: no picture; playback start is reported to the receiver on the next frame.
using UnityEngine;

namespace MediaKit
{
    public class VideoPlayer : MonoBehaviour
    {
        public bool Play;
        public GameObject Receiver;
        bool playing;

        void Update()
        {
            if (Play && !playing) (Receiver != null ? Receiver : gameObject).SendMessage("OnVideoStart", SendMessageOptions.DontRequireReceiver);
            playing = Play;
        }
    }
}
