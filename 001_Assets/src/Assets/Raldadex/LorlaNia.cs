/*
 * Wraps the Facebook Unity SDK for login, profile data, permissions, friend lists, app requests,
 * sharing and Canvas payments, and keeps the signed-in user's details in public fields.
 * Constructing an instance initializes the SDK, or only activates the app if it is already
 * initialized. Login runs as a chain of callbacks: the read-permission login, a Graph permissions
 * check, a profile request that fills the fields, and then a 128 by 128 profile picture request.
 * LoggedInCompleted is raised true after the profile is parsed and false on a failed login or
 * profile request. Other Graph calls go through Api and answer through the callback the caller
 * passes.
 */
using Facebook.MiniJSON;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Raldadex
{
    public class LorlaNia
    {
        #region Fields
        //Keys
        [HideInInspector]
        public bool IsInitializedFacebook;
        /// <summary>
        /// Read from the current access token's permission list rather than from the Graph response
        /// body; set by both permission checks and cleared by LogOut.
        /// </summary>
        [HideInInspector]
        public bool HasPublishPermission;
        /// <summary>
        /// Set by the email permission check during login; it decides whether the profile's email
        /// is copied into Email.
        /// </summary>
        [HideInInspector]
        public bool HasEmailPermission;
        /// <summary>
        /// Holds the digits of the Graph id after a round trip through long, or is empty when the
        /// profile has no id; LogOut sets it to null.
        /// </summary>
        [HideInInspector]
        public string UserId;
        [HideInInspector]
        public string UserThirdPartyId;
        /// <summary>
        /// Unlike the name fields, Gender and the age range keep their earlier values when the
        /// profile response lacks them.
        /// </summary>
        [HideInInspector]
        public string Gender;
        [HideInInspector]
        public string AgeRangeMin;
        [HideInInspector]
        public string AgeRangeMax;
        private const string FbCredentials = "FBCredentials";

        //Others
        private const string FacebookGraphApiVersion = "";
        /// <summary>
        /// Used as the app part of the custom action path in ShareAction.
        /// </summary>
        private const string FacebookGameName = "pousmash";
        /// <summary>
        /// Last profile picture received; the same texture is passed to
        /// GetProfileImageResponseEvent.
        /// </summary>
        public Texture2D ProfileImageTexture;

        /// <summary>
        /// Static, so subscribers hear picture responses from every instance.
        /// </summary>
        public static Action<Texture2D> GetProfileImageResponseEvent;

        /// <summary>
        /// Follows the SDK's hide callback and is false while the game is hidden.
        /// </summary>
        [HideInInspector]
        public bool IsGameShowing = true;
        [HideInInspector]
        public string FacebookName = "Default";
        [HideInInspector]
        public string FacebookFirstName = "Default";
        /// <summary>
        /// Stays USD unless the profile carries a currency object.
        /// </summary>
        [HideInInspector]
        public string UserCurrency = "USD";
        /// <summary>
        /// Filled only when HasEmailPermission was true at profile time; LogOut resets it to empty.
        /// </summary>
        [HideInInspector]
        public string Email = string.Empty;

        #endregion

        /// <summary>
        /// Initialization completes through the SDK's callback, and InitializationCompleted fires
        /// only on that path, not when the SDK was already initialized.
        /// </summary>
        public LorlaNia()
        {
            if (IsInitialized())
            {
                FB.ActivateApp();
            }
            else
            {
                InitFacebook(OnInitCompleteStart);
            }
        }

        #region Events

        public event System.Action<bool> LoggedInCompleted;
        public event System.Action<bool> ReauthorizedCompleted;

        /// <summary>
        /// Both carry success and the raw Graph JSON, or an empty string on failure.
        /// </summary>
        public event Action <bool, string> RequestFriendsForWhoPlayGameCompleted;
        public event Action <bool, string> RequestFriendsForWhoNotPlayGameCompleted;

        /// <summary>
        /// Static and raised only from OnInitCompleteStart, after the app is activated.
        /// </summary>
        public static event Action InitializationCompleted;

        #endregion

        #region Init Methods

        void OnInitCompleteStart() {
            FB.ActivateApp();
            if (InitializationCompleted != null)
                InitializationCompleted();
        }

        public void InitFacebook(InitDelegate completionHandler)
        {
            // OnHideUnity is passed as the hide handler, so the SDK's show and hide notices drive
            // the time scale.
            FB.Init(completionHandler, OnHideUnity);
        }

        void OnHideUnity(bool isGameShown)
        {
            // A time scale of 0 freezes time-scaled updates such as physics while the game is
            // hidden; 1 restores normal speed.
            Time.timeScale = isGameShown ? 1 : 0;
            IsGameShowing = isGameShown;
        }

        #endregion

        #region Check Initialized

        public bool IsInitialized()
        {
            return FB.IsInitialized;
        }

        #endregion

        #region Log In Methods		

        /// <summary>
        /// Asks for the email, friend and public profile read permissions; LoginCallback continues
        /// the chain.
        /// </summary>
        public void LogIn()
        {
            List<string> authorizedPermissions = new List<string>();
            authorizedPermissions.Add("email");
            authorizedPermissions.Add("user_friends");
            authorizedPermissions.Add("public_profile");
            FB.LogInWithReadPermissions(authorizedPermissions, LoginCallback);
        }

        void OnInitCompleteLogin()
        {
            LogIn();
        }

        void LoginCallback(ILoginResult result)
        {
            // Success is judged by the SDK's logged-in state rather than by the result's error
            // text.
            if (result != null && IsLoggedIn())
            {
                GetInformationsAfterLogin();
            }
            else
            {
                Debug.LogWarning("Error Response:\n" + (result == null ? "Null" : result.Error));
                FireLoggedInCompleted(false);
            }
        }

        #endregion

        #region Get Informations After Log In		

        public void GetInformationsAfterLogin()
        {
            CheckEmailPermission();
        }

        #endregion

        #region Check Permissions

        public void CheckEmailPermission()
        {

            Api(string.Format("{0}me/permissions", FacebookGraphApiVersion), HttpMethod.GET, CheckEmailPermissionResponse, null);
        }

        void CheckEmailPermissionResponse(IGraphResult result)
        {
            if (result == null || (!string.IsNullOrEmpty(result.Error)) || (string.IsNullOrEmpty(result.RawResult)))
            {
                Debug.LogWarning("Error Response:\n" + (result == null ? "Null" : result.Error));
            }
            else
            {
                // The response only gates this; the permissions themselves come from the current
                // access token.
                HasEmailPermission = AccessToken.CurrentAccessToken.Permissions.Contains("email");
                HasPublishPermission = AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
            }
            // Runs whether or not the check failed, so a permissions error still leads to the
            // profile request, with the flags left as they were.
            GetUserProfileInformations(CompletionHandlerForUserInformations);
        }

        #endregion

        #region Get Profile Informations

        public void GetUserProfileInformations(FacebookDelegate<IGraphResult> complationHandler)
        {
            // Asks for the profile fields that CompletionHandlerForUserInformations parses;
            // callers may supply another handler.
            Api(string.Format("{0}me?fields=id,name,first_name,gender,email,currency,third_party_id,age_range,locale", FacebookGraphApiVersion), HttpMethod.GET, complationHandler);
        }

        public void CompletionHandlerForUserInformations(IGraphResult result)
        {
            if (result == null || (!string.IsNullOrEmpty(result.Error)) || (string.IsNullOrEmpty(result.RawResult)))
            {
                Debug.LogWarning("Error Response:\n" + (result == null ? "Null" : result.Error));
                FireLoggedInCompleted(false);
            }
            else
            {
                // The as-cast leaves resultInfo null when the body is not a JSON object.
                var resultInfo = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                if (resultInfo != null && resultInfo.Count > 0)
                {
                    // Parsing through long keeps only the numeric value, so an id of "0123" would
                    // become "123", and a non-numeric id makes long.Parse throw a FormatException.
                    UserId = resultInfo.ContainsKey("id") ? long.Parse(resultInfo["id"].ToString()).ToString() : string.Empty;
                    UserThirdPartyId = resultInfo.ContainsKey("third_party_id") ? resultInfo["third_party_id"].ToString() : string.Empty;
                    // Missing name fields become empty, replacing the Default placeholders.
                    FacebookName = resultInfo.ContainsKey("name") ? resultInfo["name"].ToString() : string.Empty;
                    FacebookFirstName = resultInfo.ContainsKey("first_name") ? resultInfo["first_name"].ToString() : string.Empty;

                    if (resultInfo.ContainsKey("gender"))
                    {
                        Gender = resultInfo["gender"].ToString();
                    }

                    if (resultInfo.ContainsKey("age_range"))
                    { 
                        // age_range is expected as a nested object with optional min and max; a
                        // value that is not a dictionary is skipped.
                        var ageRangeInfo = resultInfo["age_range"] as Dictionary<string, object>;
                        if (ageRangeInfo != null && ageRangeInfo.Count > 0)
                        {
                            AgeRangeMin = ageRangeInfo.ContainsKey("min") ? ageRangeInfo["min"].ToString() : string.Empty;
                            AgeRangeMax = ageRangeInfo.ContainsKey("max") ? ageRangeInfo["max"].ToString() : string.Empty;
                        }
                    } 

                    if (resultInfo.ContainsKey("currency"))
                    {
                        var currencyInfo = resultInfo["currency"] as Dictionary<string, object>;
                        if (currencyInfo != null && currencyInfo.Count > 0)
                        {
                            // user_currency is read from inside the currency object, and when the
                            // object lacks it the field is set back to USD.
                            UserCurrency = currencyInfo.ContainsKey("user_currency") ? currencyInfo["user_currency"].ToString() : "USD";
                        }
                    }

                    // The email is read only when permission was granted at the earlier check;
                    // otherwise Email keeps its value.
                    if (HasEmailPermission)
                    Email = resultInfo.ContainsKey("email") ? resultInfo["email"].ToString() : string.Empty;
                    Debug.LogWarning(string.Format("UserId ->{0} Name ->{1} Email ->{2} Currency -{3}", UserId, FacebookName, Email, UserCurrency));
                    // The profile picture follows the profile; its handler raises
                    // GetProfileImageResponseEvent.
                    GetProfileImageForUserId(UserId, GetProfileImageResponse, 128, 128);
                    // Raised right after the picture request is sent, without waiting for the
                    // picture.
                    FireLoggedInCompleted(true);
                }
            }
        }

        #endregion

        private void GetProfileImageResponse(IGraphResult result)
        {
            if (result == null || (!string.IsNullOrEmpty(result.Error)) || (string.IsNullOrEmpty(result.RawResult)))
            {
                Debug.LogWarning("Get Profile Image Error Response:\n" + (result == null ? "Null" : result.Error));
            }
            else
            {
                Debug.LogError("ASSIGN PROFILE IMAGE !! ");

                // The texture is stored before the event fires, so handlers can read either the
                // argument or ProfileImageTexture.
                ProfileImageTexture = result.Texture;
                if (GetProfileImageResponseEvent != null)
                    GetProfileImageResponseEvent(result.Texture);
            }
        }

        #region Reauthorize

        /// <summary>
        /// Asks for publish_actions through a separate publish-permission login; the outcome comes
        /// through ReauthorizeCallback and then CheckPublishPermission.
        /// </summary>
        public void ReauthorizeWithPublishPermissions()
        {
            List<string> authorizedPermissions = new List<string>();
            authorizedPermissions.Add("publish_actions");
            FB.LogInWithPublishPermissions(authorizedPermissions, ReauthorizeCallback);
        }

        void ReauthorizeCallback(ILoginResult result)
        {
            // Unlike LoginCallback, this judges success by the result's error and raw text.
            if (result == null || (!string.IsNullOrEmpty(result.Error)) || (string.IsNullOrEmpty(result.RawResult)))
            {
                Debug.LogWarning("Error Response:\n" + (result == null ? "Null" : result.Error));
                FireReauthorizedCompleted(false);
            }
            else
            {
                Debug.LogWarning("SucceededResponse" + result.Error);
                CheckPublishPermission();
            }
        }

        public void CheckPublishPermission()
        {
            Api(string.Format("{0}me/permissions", FacebookGraphApiVersion), HttpMethod.GET, CheckPublishPermissionResponse, null);
        }

        void CheckPublishPermissionResponse(IGraphResult result)
        {
            if (result == null || (!string.IsNullOrEmpty(result.Error)) || (string.IsNullOrEmpty(result.RawResult)))
            {
                Debug.LogWarning("Error Response:\n" + (result == null ? "Null" : result.Error));
            }
            else
            {
                Debug.LogError(result.RawResult);
                HasPublishPermission = AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
            }

            // Raised on every path with the current flag; after a failed check it is whatever
            // value the flag held before.
            FireReauthorizedCompleted(HasPublishPermission);
        }
        #endregion

        #region Get Picture

        public void GetProfileImageForUserId(string userId, FacebookDelegate<IGraphResult> complationHandler, int width, int height)
        {
            // Height comes before width in the query, so for 128 by 128 the path ends in
            // picture?height=128&width=128.
            Api(string.Format("{0}{1}/picture?height={2}&width={3}", FacebookGraphApiVersion, userId, height, width), HttpMethod.GET, complationHandler);
        }

        #endregion

        #region Log Out Methods		

        public bool IsLoggedIn()
        {
            return FB.IsLoggedIn;
        }

        /// <summary>
        /// Only the id, third-party id, publish flag and email are reset; names, gender, age range,
        /// currency, the email permission flag and the picture keep their values.
        /// </summary>
        public void LogOut()
        {
            FB.LogOut();
            UserId = null;
            UserThirdPartyId = null;
            HasPublishPermission = false;
            Email = string.Empty;
        }

        #endregion

        #region Get Token Methods

        public AccessToken GetAccessToken()
        {
            return AccessToken.CurrentAccessToken;
        }

        #endregion

        #region Get Friends Methods

        public void GetFriendsWhoPlayGame(FacebookDelegate<IGraphResult> completionHandler)
        {
            // Returns friends with a square picture and name; the raw JSON is left to the handler
            // to parse.
            Api(string.Format("{0}me/friends?fields=picture.type(square),name", FacebookGraphApiVersion), HttpMethod.GET, completionHandler);
        }

        public void CompletionHandlerForFriendsWhoPlayGame(IGraphResult result)
        {
            // Any non-null Error counts as failure here, even an empty one, while the login chain
            // uses IsNullOrEmpty.
            if (result == null || result.Error != null || string.IsNullOrEmpty(result.RawResult))
            {
                Debug.LogWarning("Error Response:\n" + (result == null ? "Null" : result.Error));
                FireRequestFriendsForWhoPlayGameCompleted(false, string.Empty);
            }
            else
            {
                FireRequestFriendsForWhoPlayGameCompleted(true, result.RawResult);
            }
        }

        public void GetFriendsWhoNotPlayGame(FacebookDelegate<IGraphResult> completionHandler)
        {
            // Asks for ids only, at most 50 per response.
            Api(string.Format("{0}me/invitable_friends?fields=id&limit=50", FacebookGraphApiVersion), HttpMethod.GET, completionHandler);
        }

        public void CompletionHandlerForFriendsWhoNotPlayGame(IGraphResult result)
        {
            if (result == null || result.Error != null || string.IsNullOrEmpty(result.RawResult))
            {
                Debug.LogWarning("Error Response:\n" + (result == null ? "Null" : result.Error));
                FireRequestFriendsForWhoNotPlayGameCompleted(false, string.Empty);
            }
            else
            {
                FireRequestFriendsForWhoNotPlayGameCompleted(true, result.RawResult);
            }
        }

        #endregion

        #region Facebook Methods

        public void GetAppUrl(FacebookDelegate<IAppLinkResult> completionHandler)
        {
            // Without an initialized SDK nothing happens and the handler is not called.
            if (IsInitialized())
            {
                FB.GetAppLink(completionHandler);
            }
        }

        /// <summary>
        /// Reorders the arguments into the SDK's parameter order, where title and callback come
        /// last.
        /// </summary>
        public void AppRequest(string message, string title = "", FacebookDelegate<IAppRequestResult> callback = null, string[] to = null, List<object> filters = null,
            string[] excludeIds = null, int? maxRecipients = null, string data = "")
        {
            FB.AppRequest(message, to, filters, excludeIds, maxRecipients, data, title, callback);
        }

        public void AppRequest(string message, OGActionType actionType, string objectId = "", string[] to = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            FB.AppRequest(message, actionType, objectId, to, data, title, callback);
        }

        public void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
        {
            // Goes through the SDK's mobile interface.
            FB.Mobile.AppInvite(appLinkUrl, previewImageUrl, callback);
        }

        public void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            FB.ShareLink(contentURL, contentTitle, contentDescription, photoURL, callback);
        }

        public void FeedShare(string toId = "", Uri linkUri = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri pictureUri = null,
            string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            FB.FeedShare(toId, linkUri, linkName, linkCaption, linkDescription, pictureUri, mediaSource, callback);
        }

        /// <summary>
        /// Every Graph call in this class passes through here; parameters are sent with the
        /// request, as ShareAction does for its POST.
        /// </summary>
        public void Api(string query, HttpMethod method, FacebookDelegate<IGraphResult> complationHandler = null, Dictionary<string, string> parameters = null)
        {
            FB.API(query, method, complationHandler, parameters);
        }

        #region Extra Actions

        public void ShareAction(string actionType, Dictionary<string, string> parameters, FacebookDelegate<IGraphResult> callback = null)
        {
            // With actionType "smash", the path after the version prefix is me/pousmash:smash,
            // posted with the given parameters.
            Api(string.Format("{0}me/{1}:{2}", FacebookGraphApiVersion, FacebookGameName, actionType), HttpMethod.POST, callback, parameters);
        }

        #endregion
        #endregion

        #region App Request Methods

        public void GetRequestsSendToMe(FacebookDelegate<IGraphResult> completionHandler)
        {
            // Lists app requests sent to the user with sender, type, message, object and creation
            // time; their ids can be passed to DeleteFacebookRequests.
            Api(string.Format("{0}me/apprequests?fields=from,action_type,id,message,object,created_time", FacebookGraphApiVersion), HttpMethod.GET, completionHandler);
        }


        public void DeleteFacebookRequests(string requestId, FacebookDelegate<IGraphResult> completionHandler)
        {
            // The request id alone is the Graph path.
            Api(requestId, HttpMethod.DELETE, completionHandler);
        }

        #endregion

        #region Events Call

        /// <summary>
        /// Each Fire method raises its event only when it has subscribers, so a call with none does
        /// nothing.
        /// </summary>
        public void FireLoggedInCompleted(bool isSuccessfull)
        {
            if (LoggedInCompleted != null)
                LoggedInCompleted(isSuccessfull);
        }

        public void FireReauthorizedCompleted(bool isSuccessful)
        {
            if (ReauthorizedCompleted != null)
                ReauthorizedCompleted(isSuccessful);
        }

        public void FireRequestFriendsForWhoPlayGameCompleted(bool isSuccessful, string response)
        {
            if (RequestFriendsForWhoPlayGameCompleted != null)
                RequestFriendsForWhoPlayGameCompleted(isSuccessful, response);
        }

        public void FireRequestFriendsForWhoNotPlayGameCompleted(bool isSuccessful, string response)
        {
            if (RequestFriendsForWhoNotPlayGameCompleted != null)
                RequestFriendsForWhoNotPlayGameCompleted(isSuccessful, response);
        }

        #endregion

        public void CanvasPay(string product, int quantity = 1, FacebookDelegate<IPayResult> callback = null, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null)
        {
            // The action is always purchaseitem, and the other arguments are reordered into the
            // SDK's order.
            FB.Canvas.Pay(product, "purchaseitem", quantity, quantityMin, quantityMax, requestId, pricepointId, testCurrency, callback);
        }
    }
}
