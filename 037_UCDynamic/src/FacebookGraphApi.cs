/*
 * Queries the Facebook Graph API /me endpoint with a stored access token and turns the JSON
 * replies into result objects. Three raw methods each build a request URL with a different field
 * list and return the response body as a string. The typed and checking methods call one of these,
 * deserialize the body with Json.NET into the classes below, and copy the fields into a result
 * object. GetBusinessMappingAsync and CheckBusinessAssociationAsync catch every exception and
 * report it through Message and ErrorDetail instead of throwing, while the other methods let HTTP
 * and parsing errors reach the caller. The two result classes render themselves as multi-line text
 * through ToString.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UC_Dynamic
{
    public class FacebookGraphApi
    {
        /// <summary>
        /// Set once in the constructor and appended to every request URL; no method here checks it
        /// for null or empty, so a bad token only shows up as a failed request.
        /// </summary>
        private readonly string accessToken;

        public FacebookGraphApi(string accessToken)
        {
            this.accessToken = accessToken;
        }

        /// <summary>
        /// Returns the raw JSON body; GetStringAsync throws when the server answers with a
        /// non-success status, and nothing in this method catches it.
        /// </summary>
        public async Task<string> GetUserInfoAsync()
        {
            using (HttpClient client = new HttpClient())
            {
                string url = "https://graph.facebook.com/me?access_token=" + accessToken + "&fields=id,name,email,picture";
                return await client.GetStringAsync(url);
            }
        }

        /// <summary>
        /// FacebookUserInfo has no JsonProperty attributes, so this relies on Json.NET's default
        /// case-insensitive name matching, for example "id" to Id and "name" to Name.
        /// </summary>
        public async Task<FacebookUserInfo> GetUserInfoTypedAsync()
        {
            return JsonConvert.DeserializeObject<FacebookUserInfo>(await GetUserInfoAsync());
        }

        /// <summary>
        /// Same request as GetUserInfoAsync plus token_for_business, which
        /// CheckBusinessAssociationAsync and the typed variant below read.
        /// </summary>
        public async Task<string> GetUserInfoWithBusinessTokenAsync()
        {
            using (HttpClient client = new HttpClient())
            {
                string url = "https://graph.facebook.com/me?access_token=" + accessToken + "&fields=id,name,email,picture,token_for_business";
                return await client.GetStringAsync(url);
            }
        }

        /// <summary>
        /// Unlike CheckBusinessAssociationAsync, this lets request and parse exceptions propagate
        /// to the caller.
        /// </summary>
        public async Task<FacebookUserInfoWithBusiness> GetUserInfoWithBusinessTokenTypedAsync()
        {
            return JsonConvert.DeserializeObject<FacebookUserInfoWithBusiness>(await GetUserInfoWithBusinessTokenAsync());
        }

        /// <summary>
        /// Adds the cross-app lists ids_for_business and ids_for_apps to the field list and drops
        /// picture; GetBusinessMappingAsync is its only caller here.
        /// </summary>
        public async Task<string> GetIdsForBusinessAsync()
        {
            using (HttpClient client = new HttpClient())
            {
                string url = "https://graph.facebook.com/me?access_token=" + accessToken + "&fields=id,name,email,token_for_business,ids_for_business,ids_for_apps";
                return await client.GetStringAsync(url);
            }
        }

        /// <summary>
        /// Never throws for request or parse failures; the caller tells success from failure by
        /// HasBusinessAssociation, Message and a non-empty ErrorDetail.
        /// </summary>
        public async Task<BusinessMappingResult> GetBusinessMappingAsync()
        {
            BusinessMappingResult result = new BusinessMappingResult();
            try
            {
                // A JSON body of literal null deserializes to null, so the next line would throw
                // and the failure would be reported through the catch block.
                FacebookUserInfoWithBusinessMapping info = JsonConvert.DeserializeObject<FacebookUserInfoWithBusinessMapping>(await GetIdsForBusinessAsync());
                result.CurrentAppId = info.Id;
                result.TokenForBusiness = info.TokenForBusiness;
                result.UserName = info.Name;
                result.UserEmail = info.Email;
                result.IdsForBusiness = info.IdsForBusiness;
                result.IdsForApps = info.IdsForApps;
                // Association is judged only by a non-empty token_for_business; the two mapping
                // lists are copied whether or not the token is present, and may be null.
                result.HasBusinessAssociation = !string.IsNullOrEmpty(info.TokenForBusiness);
                result.Message = result.HasBusinessAssociation ? "已取得企業內所有 APP 的 User ID 映射" : "未建立企業關聯";

                if (result.HasBusinessAssociation)
                {
                    ixleRex.C_Log.Print("已取得企業內所有 APP 的 User ID 映射");
                }
                else
                {
                    ixleRex.C_Log.Print("未建立企業關聯");
                }
            }
            catch (Exception ex)
            {
                // HasBusinessAssociation keeps its default false here, and any fields assigned
                // before the exception stay set on the returned result.
                result.Message = "取得失敗: " + ex.Message;
                result.ErrorDetail = ex.ToString();
                ixleRex.C_Log.Print("GetBusiness Error:" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Uses the same request as GetUserInfoWithBusinessTokenAsync and reports whether
        /// token_for_business came back; unlike GetBusinessMappingAsync it writes nothing through
        /// ixleRex.C_Log.
        /// </summary>
        public async Task<BusinessAssociationCheckResult> CheckBusinessAssociationAsync()
        {
            BusinessAssociationCheckResult result = new BusinessAssociationCheckResult();
            try
            {
                FacebookUserInfoWithBusiness info = JsonConvert.DeserializeObject<FacebookUserInfoWithBusiness>(await GetUserInfoWithBusinessTokenAsync());
                result.HasBusinessAssociation = !string.IsNullOrEmpty(info.TokenForBusiness);
                result.AppScopedId = info.Id;
                result.TokenForBusiness = info.TokenForBusiness;
                result.UserName = info.Name;
                result.UserEmail = info.Email;

                if (result.HasBusinessAssociation)
                {
                    result.Message = "✅ 此 APP 已建立企業關聯!";
                }
                else
                {
                    result.Message = "❌ 此 APP 尚未建立企業關聯,或者企業關聯未生效。";
                }
            }
            catch (Exception ex)
            {
                result.HasBusinessAssociation = false;
                result.Message = "檢查失敗: " + ex.Message;
                result.ErrorDetail = ex.ToString();
            }
            return result;
        }
    }

    public class BusinessAssociationCheckResult
    {
        public bool HasBusinessAssociation { get; set; }
        public string AppScopedId { get; set; }
        public string TokenForBusiness { get; set; }
        public string UserName { get; set; }
        public string UserEmail { get; set; }
        public string Message { get; set; }
        public string ErrorDetail { get; set; }

        /// <summary>
        /// A null UserEmail prints as 未授權, the token line and explanation differ by
        /// HasBusinessAssociation, and ErrorDetail is appended only when non-empty.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Message);
            sb.AppendLine();
            sb.AppendLine("使用者姓名: " + UserName);
            sb.AppendLine("使用者 Email: " + (UserEmail ?? "未授權"));
            sb.AppendLine("App-Scoped ID: " + AppScopedId);
            if (HasBusinessAssociation)
            {
                sb.AppendLine("Token For Business: " + TokenForBusiness);
                sb.AppendLine();
                sb.AppendLine("說明: Token For Business 可以用來識別跨應用程式的同一使用者。");
            }
            else
            {
                sb.AppendLine("Token For Business: (無)");
                sb.AppendLine();
                sb.AppendLine("說明: 需要在 Facebook Developer Dashboard 和 Business Manager 中建立關聯。");
            }
            if (!string.IsNullOrEmpty(ErrorDetail))
            {
                sb.AppendLine();
                sb.AppendLine("錯誤詳情:");
                sb.AppendLine(ErrorDetail);
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Deserialization target for the token_for_business request; JsonProperty maps the lowercase
    /// and snake_case JSON names, and fields absent from the reply stay null.
    /// </summary>
    public class FacebookUserInfoWithBusiness
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("picture")]
        public FacebookPicture Picture { get; set; }

        [JsonProperty("token_for_business")]
        public string TokenForBusiness { get; set; }
    }

    /// <summary>
    /// Deserialization target for GetIdsForBusinessAsync; the two nested lists stay null when the
    /// reply does not include them.
    /// </summary>
    public class FacebookUserInfoWithBusinessMapping
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("token_for_business")]
        public string TokenForBusiness { get; set; }

        [JsonProperty("ids_for_business")]
        public IdsForBusinessData IdsForBusiness { get; set; }

        [JsonProperty("ids_for_apps")]
        public IdsForAppsData IdsForApps { get; set; }
    }

    /// <summary>
    /// Wraps the "data" array of the ids_for_business reply; Data is null when the reply has no
    /// data key.
    /// </summary>
    public class IdsForBusinessData
    {
        [JsonProperty("data")]
        public List<AppIdMapping> Data { get; set; }
    }

    public class IdsForAppsData
    {
        [JsonProperty("data")]
        public List<AppIdMapping> Data { get; set; }
    }

    /// <summary>
    /// One mapping entry: ToString prints Id as the user's ID in that app and App.Id as the app's
    /// ID.
    /// </summary>
    public class AppIdMapping
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("app")]
        public AppInfo App { get; set; }
    }

    public class AppInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("namespace")]
        public string Namespace { get; set; }
    }

    /// <summary>
    /// Filled by GetBusinessMappingAsync; on failure the catch sets only Message and ErrorDetail,
    /// on top of any fields copied before the exception.
    /// </summary>
    public class BusinessMappingResult
    {
        public bool HasBusinessAssociation { get; set; }
        public string CurrentAppId { get; set; }
        public string TokenForBusiness { get; set; }
        public string UserName { get; set; }
        public string UserEmail { get; set; }
        public IdsForBusinessData IdsForBusiness { get; set; }
        public IdsForAppsData IdsForApps { get; set; }
        public string Message { get; set; }
        public string ErrorDetail { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Message);
            sb.AppendLine();
            sb.AppendLine("使用者: " + UserName);
            sb.AppendLine("Email: " + (UserEmail ?? "未授權"));
            sb.AppendLine("當前 APP 的 User ID: " + CurrentAppId);
            sb.AppendLine("Token For Business: " + (TokenForBusiness ?? "(無)"));
            sb.AppendLine();

            // A section is printed only when its wrapper and Data both exist and Data holds at
            // least one entry, so null or empty lists print nothing.
            if (IdsForBusiness?.Data != null && IdsForBusiness.Data.Count > 0)
            {
                sb.AppendLine("=== 企業內所有 APP 的 User ID ===");
                foreach (AppIdMapping mapping in IdsForBusiness.Data)
                {
                    // The label falls back to the app ID when the name is null; if App itself is
                    // null both parts are null and the label after "APP: " is empty.
                    sb.AppendLine("APP: " + (mapping.App?.Name ?? mapping.App?.Id));
                    sb.AppendLine("  - App ID: " + mapping.App?.Id);
                    sb.AppendLine("  - User ID: " + mapping.Id);
                    sb.AppendLine();
                }
            }

            if (IdsForApps?.Data != null && IdsForApps.Data.Count > 0)
            {
                sb.AppendLine("=== 指定 APP 的 User ID ===");
                foreach (AppIdMapping mapping in IdsForApps.Data)
                {
                    sb.AppendLine("APP: " + (mapping.App?.Name ?? mapping.App?.Id));
                    sb.AppendLine("  - App ID: " + mapping.App?.Id);
                    sb.AppendLine("  - User ID: " + mapping.Id);
                    sb.AppendLine();
                }
            }

            // Unlike the other result class, no blank line is added before the error block because
            // each list entry already ends with one.
            if (!string.IsNullOrEmpty(ErrorDetail))
            {
                sb.AppendLine("錯誤詳情:");
                sb.AppendLine(ErrorDetail);
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Filled by GetUserInfoTypedAsync through name matching alone; Picture nests a "data" object
    /// that maps to FacebookPicture.Data.
    /// </summary>
    public class FacebookUserInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public FacebookPicture Picture { get; set; }
    }

    public class FacebookPicture
    {
        public FacebookPictureData Data { get; set; }
    }

    public class FacebookPictureData
    {
        public int Height { get; set; }
        public bool IsSilhouette { get; set; }
        public string Url { get; set; }
        public int Width { get; set; }
    }
}
