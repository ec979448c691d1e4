/*
 * Plays videos one after another on a CreaVideoPlayer and shows or hides the canvas, background
 * blocker, and close and pause buttons around them. PlayFromQueue and PlayImmediate start a
 * session by showing the UI, subscribing to the player's events and preparing the first args; the
 * prepare-completed handler then shows the buttons. When the player reports an error, or a loop
 * point with its stopped flag set, ProcessVideoQueue prepares the next queued args. If none are
 * left, it hides the UI, unsubscribes and ends the session. _playVideoInProgress marks a running
 * session and keeps the handlers from being subscribed twice.
 */
using Assets.Raldadex.CreaVideo.Args;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Raldadex.CreaVideo
{
    public class CreaVideoController : MonoBehaviour
    {
        #region Fields
        //Reference Variables
        [Header("Reference Variables")]
        public CreaVideoPlayer CreaVideoPlayer;
        public Canvas VideoPlayerCanvas;

        //Background Blocker
        public Transform BackgroundBlockerTransform;

        //Close button
        [HideInInspector]
        public bool IsClosable;
        /// <summary>
        /// SetButtonsVisibility touches PauseButton only when this is true, and CloseButton only
        /// when IsClosable is true, but PauseResumeVideoPlayer uses PauseButton regardless.
        /// </summary>
        [HideInInspector]
        public bool IsPausable;
        [HideInInspector]
        public Button CloseButton;
        [HideInInspector]
        public Button PauseButton;
        [HideInInspector]
        public Sprite PauseSprite;
        [HideInInspector]
        public Sprite ResumeSprite;
        #region Queue Types
        /// <summary>
        /// Args waiting to play, in order; the one being played has already been dequeued and is
        /// held in _currentPlayingVideo.
        /// </summary>
        private Queue<PlayVideoArgs> _playVideoQueue;
        /// <summary>
        /// Read by SetButtonsVisibility for the per-video button flags.
        /// </summary>
        private PlayVideoArgs _currentPlayingVideo;
        /// <summary>
        /// Turned true when a session starts and the handlers are subscribed, and false when
        /// ProcessVideoQueue finds the queue empty and unsubscribes them.
        /// </summary>
        bool _playVideoInProgress;
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Each Awake overwrites this, so with several controllers the last one awakened is the one
        /// reached.
        /// </summary>
        public static CreaVideoController Instance { get; set; }

        #endregion

        #region Unity Methods

        private void Awake()
        {
            Instance = this;
        }

        private void OnEnable()
        {
            // Runs on every enable, so a disable and re-enable drops any queued args and the
            // current one.
            ResetVariables();
        }

        #endregion

        #region Methods

        private void ResetVariables()
        {
            _currentPlayingVideo = null;

            //Clear video queue play
            _playVideoQueue = new Queue<PlayVideoArgs>();
        }

        private void SetUIObjectsVisibility(bool isVisible)
        {
            VideoPlayerCanvas.gameObject.SetActive(isVisible);
        }

        private void SetBackgroundBlockerVisibility(bool isVisible)
        {
            BackgroundBlockerTransform.gameObject.SetActive(isVisible);
        }

        private void SetButtonsVisibility(bool isVisible)
        {
            // Dereferences _currentPlayingVideo, so when either flag is on this must only run
            // after Prepare has set it.
            if (IsClosable)
                CloseButton.gameObject.SetActive(isVisible && _currentPlayingVideo.VideoArgs.ShowCloseButton);
            if (IsPausable)
            {
                PauseButton.gameObject.SetActive(isVisible && _currentPlayingVideo.VideoArgs.ShowPauseButton);
                // The sprite is reset to the pause image each time, so a new video never starts
                // with the resume image left from a paused one.
                PauseButton.GetComponent<Image>().sprite = PauseSprite;
            }
        }

        private void Prepare(PlayVideoArgs playVideoArg)
        {
            // Stored before the player is asked to prepare, so the handlers that fire afterwards
            // see these args.
            _currentPlayingVideo = playVideoArg;
            CreaVideoPlayer.PrepareVideoPlayer(playVideoArg.VideoArgs, playVideoArg.AudioArgs);
        }

        public void PlayImmediate(PlayVideoArgs playVideoArg)
        {
            // With a session running, the queue is replaced by this single request and the current
            // video is stopped. The request is prepared only when ProcessVideoQueue next runs from
            // the error or stopped-loop handler.
            if (_playVideoInProgress)
            {
                //Call this after finish to play immediate the what is recent queue request
                _playVideoQueue.Clear();
                _playVideoQueue.Enqueue(playVideoArg);

                StopVideoPlayer();
            }
            else
            {
                _playVideoInProgress = true;

                SetBackgroundBlockerVisibility(playVideoArg.VideoArgs.ShowBackgroundBlocker);
                SetUIObjectsVisibility(true); //This should be before registered events otherwise OnVideoPlayerPreparedEvent event will not fired

                RegisterEvents();

                Prepare(playVideoArg);
            }
        }

        public void PlayFromQueue(PlayVideoArgs playVideoArg)
        {
            // Enqueued before the in-progress check, so during a session the request simply waits
            // its turn.
            _playVideoQueue.Enqueue(playVideoArg);

            if (_playVideoInProgress)
                return;

            _playVideoInProgress = true;

            // The blocker follows the request that opens the session; args dequeued later in the
            // same session do not change it.
            SetBackgroundBlockerVisibility(playVideoArg.VideoArgs.ShowBackgroundBlocker);
            SetUIObjectsVisibility(true); //This should be before registered events otherwise OnVideoPlayerPreparedEvent event will not fired

            RegisterEvents();

            // The queue was empty while no session ran, so this dequeues and prepares the request
            // just added.
            ProcessVideoQueue();
        }

        /// <summary>
        /// Advances a session. It prepares the next args in order, or, with the queue empty, ends
        /// the session by clearing state, hiding the UI and unsubscribing.
        /// </summary>
        private void ProcessVideoQueue()
        {
            //Determine if there are any video to play
            if (_playVideoQueue.Count > 0)
            {
                Prepare(_playVideoQueue.Dequeue());
            }
            else
            {
                _playVideoInProgress = false;
                _currentPlayingVideo = null;

                SetBackgroundBlockerVisibility(false);
                SetUIObjectsVisibility(false);

                UnregisterEvents();
            }
        }

        public void PauseResumeVideoPlayer()
        {
            // The sprite shows the action the button will take next: the resume image after
            // pausing, the pause image after resuming.
            if (CreaVideoPlayer.IsPlaying())
            {
                PauseButton.GetComponent<Image>().sprite = ResumeSprite;
                CreaVideoPlayer.PauseVideoPlayer();
            }
            else
            {
                PauseButton.GetComponent<Image>().sprite = PauseSprite;
                CreaVideoPlayer.ResumeVideoPlayer();
            }
        }

        public void StopVideoPlayer()
        {
            // Stopping leaves the queue alone; the controller moves on only when a subscribed
            // player event reaches ProcessVideoQueue.
            CreaVideoPlayer.StopVideoPlayer();
        }

        #region Monitor Events

        /// <summary>
        /// Called once when a session starts, and the in-progress flag keeps it from running again
        /// until UnregisterEvents has run.
        /// </summary>
        private void RegisterEvents()
        {
            CreaVideoPlayer.VideoPlayerErrorReceived += OnVideoPlayerErrorReceived;
            CreaVideoPlayer.VideoPlayerPrepareCompleted += OnVideoPlayerPrepareCompleted;
            CreaVideoPlayer.VideoPlayerStarted += OnVideoPlayerStarted;
            CreaVideoPlayer.VideoPlayerLoopPointReached += OnVideoPlayerLoopPointReached;
        }

        private void UnregisterEvents()
        {
            CreaVideoPlayer.VideoPlayerErrorReceived -= OnVideoPlayerErrorReceived;
            CreaVideoPlayer.VideoPlayerPrepareCompleted -= OnVideoPlayerPrepareCompleted;
            CreaVideoPlayer.VideoPlayerStarted -= OnVideoPlayerStarted;
            CreaVideoPlayer.VideoPlayerLoopPointReached -= OnVideoPlayerLoopPointReached;
        }

        /// <summary>
        /// An error skips to the next queued video, or ends the session if none remain; the message
        /// is not used.
        /// </summary>
        void OnVideoPlayerErrorReceived(string message)
        {
            ProcessVideoQueue();
        }

        void OnVideoPlayerPrepareCompleted()
        {
            SetButtonsVisibility(true);
        }

        void OnVideoPlayerStarted()
        {}

        /// <summary>
        /// Only a stopped loop point advances the queue; with isStopped false nothing changes here.
        /// </summary>
        void OnVideoPlayerLoopPointReached(bool isStopped)
        {
            if(!isStopped)
                return;
            
            // Buttons are hidden before the next Prepare, so they reappear only when that video's
            // preparation completes.
            SetButtonsVisibility(false);
            ProcessVideoQueue();
        }

        #endregion

        #endregion
    }
}
