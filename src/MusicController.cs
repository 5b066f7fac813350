/*
 * Changes the background music when an object tagged Player enters this trigger. While the Vman
 * state is active the Vman track cuts in; otherwise the course track plays, unless the zone is
 * marked as area 1 and area 1 is not in its normal state.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {
    [SerializeField] private MusicPlayer.AUDIO_ID CourseTrack;
    [SerializeField] private bool IsArea1;
    [SerializeField] private MusicPlayer.AUDIO_ID tripBreakerTrack;
    [SerializeField] private MusicPlayer.AUDIO_ID overgrowthTrack;
    [SerializeField] private float transitionDurationMult = 0.05f;
    [SerializeField] private bool isLooping = true;
    [SerializeField] private bool jumpToNextTrack;

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.CompareTag("Player")) {
            if (VmanScript.isCurrentlyVman) {
                MusicPlayer.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Vman);
            } else if(!IsArea1 || Singleton<globalStats>.Instance.currentA1State == globalStats.area1states.normal) {
                if (jumpToNextTrack)
                {
                    MusicPlayer.Instance.JumpToNewMusic(CourseTrack);
                }
                else
                {
                    // The fade moves volume by transitionDurationMult per second toward 0.5, so
                    // the default of 0.05 takes about ten seconds.
                    MusicPlayer.Instance.playNewMusic(CourseTrack, transitionDurationMult, isLooping);
                }
            }
        }
    }
}
