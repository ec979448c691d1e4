/*
 * Parses one text command per call and drives the running game with it: scripted input through
 * Rewired player 0, frame stepping through PlayerLoop, clicks and touches sent straight to UI
 * handlers, debug options, video playback, social SDK calls, and text state dumps written to the
 * output writer. Run splits the line on spaces and dispatches on the first word. Malformed
 * arguments surface as index, format or argument exceptions, which Run turns into one "bad
 * command" line. Several commands reach through Garbebex.Instance and so need the main scene
 * loaded.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Loading;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The typed commands: input the host feeds the game, and what it reads back.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Every report, result and error line goes to this writer; the class writes nowhere else.
        /// </summary>
        private readonly TextWriter _output;

        public Commands(TextWriter output)
        {
            _output = output;
        }

        /// <summary>
        /// Looked up on each use, so scripted axes and buttons always go to the first Rewired
        /// player.
        /// </summary>
        private static Player Player { get { return ReInput.players.GetPlayer(0); } }

        /// <summary>
        /// Parses with the invariant culture, so "0.5" reads as one half on any machine locale. A
        /// malformed number throws FormatException, which Run reports as a bad command.
        /// </summary>
        private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        public void Run(string line)
        {
            // RemoveEmptyEntries collapses repeated spaces. A blank line leaves no words, so
            // words[0] throws IndexOutOfRangeException inside the try, and Run prints it as a bad
            // command.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words[0])
                {
                    case "frames":
                        // With no count one frame runs; "frames 10" runs ten.
                        PlayerLoop.RunFrames(words.Length > 1 ? int.Parse(words[1]) : 1);
                        break;
                    case "axis":
                        Player.SetAxis(words[1], Number(words[2]));
                        break;
                    case "hold":
                        Player.SetButton(words[1], true);
                        break;
                    case "release":
                        Player.SetButton(words[1], false);
                        break;
                    case "press":
                        // Holds the button for exactly one frame and then releases it, so the
                        // button reads as held for that single frame only.
                        Player.SetButton(words[1], true);
                        PlayerLoop.RunFrame();
                        Player.SetButton(words[1], false);
                        break;
                    case "click":
                        // The rest of the line is joined back together, so a path with spaces
                        // survives the split.
                        Click(string.Join(" ", words.Skip(1)));
                        break;
                    case "slider":
                        // Setting Slider.value goes through the slider's own setter, so its change
                        // listeners fire just as they would for a drag.
                        Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
                        break;
                    case "mouse":
                        // "mouse 100 200 down" places the pointer at (100, 200) and presses button
                        // 0. Any last word other than "down" releases the button.
                        Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
                        Input.SetMouseButton(0, words[3] == "down");
                        break;
                    case "touch":
                        // Same rule as for mouse: only the exact word "down" presses, and any
                        // other word releases.
                        Touch(words[1], words[2] == "down");
                        break;
                    case "video":
                        // "now" as the third word plays the video at once; any other word, or
                        // none, queues it.
                        Video(words[1], words.Length > 2 && words[2] == "now");
                        break;
                    case "social":
                        Social(words[1]);
                        break;
                    case "option":
                        // A trailing number is split off as the value. "option Player Speed 2.5"
                        // looks up "Player Speed" with value "2.5", while "option Reset Level"
                        // passes the whole name with a null value. With only one word after
                        // "option", that word is always the name, even when it is numeric.
                        Option(string.Join(" ", words.Skip(1).Take(words.Length > 2 && IsNumber(words[words.Length - 1]) ? words.Length - 2 : words.Length - 1)),
                            words.Length > 2 && IsNumber(words[words.Length - 1]) ? words[words.Length - 1] : null);
                        break;
                    case "state":
                        // With a path, describes one object; a bare "state" prints the overall
                        // game summary.
                        if (words.Length > 1)
                            State(string.Join(" ", words.Skip(1)));
                        else
                            State();
                        break;
                    default:
                        _output.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                // Reached only for the three exception kinds filtered above; any other exception
                // propagates out of Run to the caller. The ArgumentException messages thrown by
                // the helpers below end up in this line.
                _output.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Decides, without throwing, whether option's last word is a value, using
        /// invariant-culture float rules.
        /// </summary>
        private static bool IsNumber(string text) { return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _); }

        /// <summary>
        /// Created by the first social action other than account and noaccount. It is then kept, so
        /// the event handlers below are attached only once.
        /// </summary>
        private Assets.Scripts.Controllers.Social.SocialController _social;

        /// <summary>
        /// The Facebook wrapper's calls, made as a caller of the social controller makes them;
        /// 'account' and 'noaccount' set the stand-in's local account.
        /// </summary>
        private void Social(string action)
        {
            // "account" and "noaccount" only set or clear FB.LocalAccount and return before the
            // social controller is touched, so they can be issued before "init".
            if (action == "account")
            {
                Facebook.Unity.FB.LocalAccount = new Facebook.Unity.FacebookAccount
                {
                    Id = "1001", Name = "Ada Lovelace", FirstName = "Ada", Email = "ada@example.com", Gender = "female", AgeMin = 21, Currency = "EUR",
                    FriendsWhoPlay = {"Charles", "Mary"}, FriendsWhoDontPlay = {"Alan"}
                };
                return;
            }
            if (action == "noaccount")
            {
                Facebook.Unity.FB.LocalAccount = null;
                return;
            }
            // The first other action initializes the social controller and subscribes four
            // completion events, each printing one line with its success flag. "init" does nothing
            // beyond this step.
            if (_social == null)
            {
                _social = Assets.Scripts.Controllers.Social.SocialController.Initialize();
                var lorla = _social.LorlaNia;
                // The name, email and currency are read only when the login succeeded.
                lorla.LoggedInCompleted += ok => _output.WriteLine("social: logged in " + ok + (ok ? " as " + lorla.FacebookName + " (" + lorla.Email + ", " + lorla.UserCurrency + ")" : ""));
                lorla.ReauthorizedCompleted += ok => _output.WriteLine("social: publish permission " + ok);
                lorla.RequestFriendsForWhoPlayGameCompleted += (ok, json) => _output.WriteLine("social: friends who play " + ok + " " + json);
                lorla.RequestFriendsForWhoNotPlayGameCompleted += (ok, json) => _output.WriteLine("social: friends who don't play " + ok + " " + json);
            }
            var lorlaNia = _social.LorlaNia;
            switch (action)
            {
                case "init":
                    break;
                case "login":
                    lorlaNia.LogIn();
                    break;
                case "logout":
                    lorlaNia.LogOut();
                    break;
                case "publish":
                    lorlaNia.ReauthorizeWithPublishPermissions();
                    break;
                case "friends":
                    // Both friend lists are requested in one command, each with the controller's
                    // own completion handler rather than a local callback.
                    lorlaNia.GetFriendsWhoPlayGame(lorlaNia.CompletionHandlerForFriendsWhoPlayGame);
                    lorlaNia.GetFriendsWhoNotPlayGame(lorlaNia.CompletionHandlerForFriendsWhoNotPlayGame);
                    break;
                case "request":
                    // Prints the error when there is one; otherwise prints the request id and its
                    // recipients.
                    lorlaNia.AppRequest("Come and play!", "Garbebex", r => _output.WriteLine("social: app request " + (r.Error ?? r.RequestID + " to " + string.Join(", ", r.To))));
                    break;
                case "share":
                    // A cancelled share prints "cancelled"; otherwise the id of the post is
                    // printed.
                    lorlaNia.ShareLink(new Uri("https://game.example"), "Garbebex", callback: r => _output.WriteLine("social: shared " + (r.Cancelled ? "cancelled" : r.PostId)));
                    break;
                case "invite":
                    lorlaNia.AppInvite(new Uri("https://fb.me/garbebex"), callback: r => _output.WriteLine("social: invite " + (r.Cancelled ? "cancelled" : r.RawResult)));
                    break;
                case "applink":
                    lorlaNia.GetAppUrl(r => _output.WriteLine("social: app link " + r.Url));
                    break;
                case "pay":
                    lorlaNia.CanvasPay("coins", callback: r => _output.WriteLine("social: payment " + (r.Error ?? "paid")));
                    break;
                case "image":
                    // Asks for the logged-in user's profile image at 64 by 64. The callback prints
                    // either the error or the texture's width and height.
                    lorlaNia.GetProfileImageForUserId(lorlaNia.UserId, r => _output.WriteLine("social: profile image " + (r.Error ?? r.Texture.width + "x" + r.Texture.height)), 64, 64);
                    break;
                default:
                    // Run reports this as a bad command. By this point the social controller has
                    // already been created and subscribed.
                    throw new ArgumentException("unknown social action " + action);
            }
        }

        /// <summary>
        /// A debug option by its display name: an action runs through the debug panel's action
        /// control, a property is set to the value.
        /// </summary>
        private void Option(string name, string value)
        {
            // Matches the DisplayName attribute's text, not the member name, so the command must
            // use the name as the debug panel shows it. The first match among SROptions' public
            // members wins.
            var member = typeof(SROptions).GetMembers().FirstOrDefault(m => m.GetCustomAttributes(typeof(SROptions.DisplayNameAttribute), false)
                .Cast<SROptions.DisplayNameAttribute>().Any(a => a.Name == name));
            if (member == null)
                throw new ArgumentException("no option named " + name);
            // Checked after the name lookup, so a wrong name reports "no option" even when the
            // main scene is absent.
            if (!Garbebex.Instance)
                throw new ArgumentException("the debug panel comes with the main scene, not loaded yet");
            if (member is System.Reflection.PropertyInfo property)
            {
                // A given value is converted from text to the property's own type with the
                // invariant culture and then read back. With no value the property is only read,
                // so "option Name" prints the current setting.
                if (value != null)
                    property.SetValue(SROptions.Current, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
                _output.WriteLine("option " + name + " = " + property.GetValue(SROptions.Current));
                return;
            }
            // Any other member is taken as a method. The first ActionControl found is pointed at
            // it, and then its button is clicked by path, so the method runs through the panel's
            // own click handling.
            var control = GameObject.FindObjectOfType<SRDebugger.UI.Controls.Data.ActionControl>();
            control.SetMethod(name, new SRF.Helpers.MethodReference(SROptions.Current, (System.Reflection.MethodInfo)member));
            Click(SceneBuilder.PathOf(control.Button.transform));
        }

        private static GameObject Find(string path)
        {
            // GameObject.Find returns only active objects, so a hidden target is reported as
            // missing.
            var gameObject = GameObject.Find(path);
            if (gameObject == null)
                throw new ArgumentException("no active object at " + path);
            return gameObject;
        }

        /// <summary>
        /// A tap on the object: its pointer click handlers get the click, as the event system
        /// hands it on.
        /// </summary>
        private void Click(string path)
        {
            // Calls every IPointerClickHandler on the object itself directly, skipping raycasts,
            // so a control under an overlay still gets the click. Handlers on parents or children
            // get nothing. An object with no handlers throws before anything is written.
            var handlers = Find(path).GetComponents<IPointerClickHandler>();
            if (handlers.Length == 0)
                throw new ArgumentException(path + " takes no clicks");
            _output.WriteLine("clicked " + path);
            foreach (var handler in handlers)
                handler.OnPointerClick(new PointerEventData(EventSystem.current) { position = Input.mousePosition });
        }

        private void Touch(string name, bool down)
        {
            // Matched by object name, not by path. Only active objects carrying a MonoBehaviour
            // are searched, and with duplicate names the first one FindObjectsOfType returns is
            // used.
            var target = GameObject.FindObjectsOfType<MonoBehaviour>().Select(b => b.gameObject).FirstOrDefault(g => g.name == name);
            if (target == null)
                throw new ArgumentException("no touch control named " + name);
            // Both positions come from the last mouse command, so move the pointer with "mouse"
            // first if a handler reads them.
            var eventData = new PointerEventData(EventSystem.current) { position = Input.mousePosition, pressPosition = Input.mousePosition };
            // "down" calls only pointer-down handlers and any other word only pointer-up ones, so
            // a full tap takes two commands.
            if (down)
                foreach (var handler in target.GetComponents<IPointerDownHandler>())
                    handler.OnPointerDown(eventData);
            else
                foreach (var handler in target.GetComponents<IPointerUpHandler>())
                    handler.OnPointerUp(eventData);
        }

        /// <summary>
        /// Plays a video as a caller of the video controller does: after the others, or at once.
        /// </summary>
        private static void Video(string clipOrUrl, bool now)
        {
            // A key found in Scenes.VideoClips selects that clip; any other text is taken as a
            // URL. A misspelt clip name therefore turns into a URL play rather than an error.
            var args = new Assets.Raldadex.CreaVideo.Args.PlayVideoArgs
            {
                VideoArgs = Scenes.VideoClips.TryGetValue(clipOrUrl, out var clip)
                    ? new Assets.Raldadex.CreaVideo.Args.VideoClipArgs(clip)
                    : (Assets.Raldadex.CreaVideo.Args.BaseVideoArgs)new Assets.Raldadex.CreaVideo.Args.VideoUrlArgs(clipOrUrl),
                AudioArgs = new Assets.Raldadex.CreaVideo.Args.AudioSourceArgs()
            };
            if (now)
                Assets.Raldadex.CreaVideo.CreaVideoController.Instance.PlayImmediate(args);
            else
                Assets.Raldadex.CreaVideo.CreaVideoController.Instance.PlayFromQueue(args);
        }

        /// <summary>
        /// One object, active or not: where it is, and where it has them its colours and text.
        /// </summary>
        private void State(string path)
        {
            // Splits once: the first segment names a root object and the rest is a path below it.
            // For example, "Canvas/Panel/Label" gives root "Canvas" and "Panel/Label".
            var names = path.Split('/', 2);
            // The root must be active, since FindObjectsOfType skips inactive objects, but
            // Transform.Find below also reaches inactive children.
            var root = GameObject.FindObjectsOfType<Transform>().FirstOrDefault(t => t.parent == null && t.name == names[0]);
            var found = root && names.Length > 1 ? root.Find(names[1]) : root;
            if (!found)
                throw new ArgumentException("no object at " + path);
            // The activity word tells three cases apart: active in the hierarchy, switched on but
            // under an inactive parent, or switched off. Position is in world space; scale and z
            // rotation are local.
            var line = string.Format(CultureInfo.InvariantCulture, "{0}: {1} at ({2:0.00}, {3:0.00}) scale ({4:0.##}, {5:0.##}) rotation {6:0.#}", path,
                found.gameObject.activeInHierarchy ? "active" : found.gameObject.activeSelf ? "active under an inactive parent" : "inactive",
                found.position.x, found.position.y, found.localScale.x, found.localScale.y, found.localEulerAngles.z);
            var spriteRenderer = found.GetComponent<SpriteRenderer>();
            var graphic = found.GetComponent<Graphic>();
            if (spriteRenderer || graphic)
                line += ", colour " + Colour(spriteRenderer ? spriteRenderer.color : graphic.color);
            var skeleton = found.GetComponent<Spine.Unity.ISkeletonComponent>();
            // Adds the skeleton's colour, then each slot whose colour differs from opaque white,
            // by slot name.
            if (skeleton != null)
                line += ", skeleton " + Colour(skeleton.Skeleton.GetColor()) + string.Concat(skeleton.Skeleton.Slots
                    .Where(slot => slot.GetColor() != Color.white).Select(slot => ", slot " + slot.Data.Name + " " + Colour(slot.GetColor())));
            // TextMeshPro text takes precedence over a legacy Text component; an object with
            // neither adds nothing.
            var text = found.GetComponent<TMPro.TMP_Text>()?.text ?? found.GetComponent<Text>()?.text;
            if (text != null)
                line += ", text \"" + text + "\"";
            _output.WriteLine(line);
        }

        private static string Colour(Color colour)
        {
            // At most two decimals with trailing zeros dropped: a channel of 0.333 prints as 0.33,
            // and 1.0 prints as 1.
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", colour.r, colour.g, colour.b, colour.a);
        }

        private void State()
        {
            // The loading and loader lines come first because they can be reported before the main
            // scene exists; everything after the Garbebex check needs that scene.
            var loading = LoadingController.Instance;
            if (loading)
                _output.WriteLine("loading: " + (loading.IsShowing ? "shown" : "hidden") + " under " + SceneBuilder.PathOf(loading.transform.parent ?? loading.transform));
            // GameLoader is looked up by name among active objects only, so an inactive loader
            // also reads as "gone".
            var loader = GameObject.Find("GameLoader");
            _output.WriteLine("loader: " + (loader ? "present" : "gone"));
            var garbebex = Garbebex.Instance;
            if (!garbebex)
            {
                _output.WriteLine("main scene: not loaded");
                return;
            }

            var windowController = garbebex.WindowController;
            _output.WriteLine("window: " + windowController.CurrentWindow + " (parallax window id " + windowController.CurrentWindowId + ")");
            _output.WriteLine(string.Format(CultureInfo.InvariantCulture, "cameras: ui x {0:0.##}, parallax x {1:0.##}",
                garbebex.CommonUIController.UICamera.transform.localPosition.x, garbebex.ParallaxCamera.transform.localPosition.x));
            var agreement = garbebex.CommonUIController.PopupController.UserAgreementPopupController;
            _output.WriteLine("user agreement: " + (agreement.gameObject.activeInHierarchy ? "showing" : "hidden"));
            // Lists the popup controller's direct children that are switched on, leaving out the
            // user agreement, which has its own line.
            var popups = garbebex.CommonUIController.PopupController.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t != agreement.transform).Select(t => t.name).ToArray();
            _output.WriteLine("popups: " + (popups.Length > 0 ? string.Join(", ", popups) : "none"));

            var video = Assets.Raldadex.CreaVideo.CreaVideoController.Instance;
            // Reports whether the canvas is on and whether the background blocker is on. "playing"
            // is added only when the player object is active and reports that it is playing.
            if (video)
                _output.WriteLine("video: " + (video.VideoPlayerCanvas.gameObject.activeSelf ? "showing" : "hidden") + (video.BackgroundBlockerTransform.gameObject.activeSelf ? " with blocker" : "")
                    + (video.CreaVideoPlayer.gameObject.activeInHierarchy && video.CreaVideoPlayer.IsPlaying() ? ", playing" : ""));
            var audio = AudioController.Instance;
            // Lists each playing music source by key, clip name and volume to two decimals; when
            // none is playing the line says "silent".
            var playing = audio.MusicAudioSources.Where(s => s.Value.isPlaying).Select(s => s.Key + " " + s.Value.clip.name + " at " + s.Value.volume.ToString("0.##", CultureInfo.InvariantCulture)).ToArray();
            _output.WriteLine("music: " + (playing.Length > 0 ? string.Join(", ", playing) : "silent"));

            var gameController = garbebex.GameController;
            var level = gameController.CurrentLevelController;
            // Game state and pause are static on GameController. The level id and coin text are
            // added only when a level controller exists.
            _output.WriteLine("game: " + Assets.Scripts.Controllers.Game.GameController.CurrentGameState + (Assets.Scripts.Controllers.Game.GameController.IsGamePaused ? " (paused)" : "")
                + (level ? ", level " + level.LevelId + ", coins " + gameController.CoinAmountText.text : ", no level"));
            var mainCamera = Camera.main;
            // Printed only inside a level, with the camera's orthographic size and the screen size
            // in pixels.
            if (mainCamera && level)
                _output.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera: at ({0:0.00}, {1:0.00}) size {2:0.00}; screen {3}x{4}",
                    mainCamera.transform.position.x, mainCamera.transform.position.y, mainCamera.orthographicSize, Screen.width, Screen.height));
            // Printed only when labels exist, so an empty list adds no line.
            if (GUI.Labels.Count > 0)
                _output.WriteLine("gui: " + string.Join(" | ", GUI.Labels));
            var character = gameController.CurrentCharacterBehaviour;
            // Reported only while the character is active in the hierarchy. Abilities whose state
            // is false are listed as locked.
            if (character && character.gameObject.activeInHierarchy)
            {
                var body = character.GetComponent<Rigidbody2D>();
                var collidable = character.CollidableCharacter;
                _output.WriteLine(string.Format(CultureInfo.InvariantCulture, "character: at ({0:0.00}, {1:0.00}) velocity ({2:0.00}, {3:0.00}) {4} facing {5}{6}{7}{8}",
                    body.position.x, body.position.y, body.velocity.x, body.velocity.y, character.CurrentStatus, character.CurrentHorizontalRotation,
                    collidable.IsOnGround ? ", on ground" : ", in the air", collidable.IsOnWall ? ", on wall" : "",
                    string.Concat(character.AbilityStates.Where(a => !a.Value.State).Select(a => ", " + a.Key + " locked"))));
            }

            var userData = garbebex.UserData;
            // Lists only levels with a positive coin count, as id:count pairs separated by spaces.
            // The coin-check note appears only when that flag is set.
            _output.WriteLine(string.Format(CultureInfo.InvariantCulture, "saved: max level {0}, last level {1}, coins {2}, effect volume {3:0.##}, music volume {4:0.##}, controls {5}",
                userData.MaxAchievedLevelId, userData.LastPlayedLevelId,
                string.Join(" ", userData.LevelCoinAmounts.Where(p => p.Value > 0).Select(p => p.Key + ":" + p.Value)),
                audio.GetVoiceVolume(VoiceTypes.Effect), audio.GetVoiceVolume(VoiceTypes.Music), userData.CurrentControlScheme)
                + (userData.IsCoinCheckDisable ? ", coin check off" : ""));
        }
    }
}
