/*
 * Plain holder for two token strings, each paired with its own DateTime start value.
 */
using System;


namespace UC_Dynamic
{
    public class cls_token
    {
        public string jwt_token { get; set; }
        public DateTime dt_jwt_token_start { get; set; }
        public string user_token { get; set; }
        public DateTime dt_user_token_start { get; set; }

    }


}
