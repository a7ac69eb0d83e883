namespace UC_Power_Supply_Unit.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("UC_Power_Supply_Unit.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string PSU_AC_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_AC_en_us", resourceCulture);
            }
        }

        internal static string PSU_Fan_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_Fan_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V1_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V1_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_1_1_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_1_1_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_1_2_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_1_2_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_1_3_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_1_3_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_1_4_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_1_4_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_1_5_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_1_5_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_1_6_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_1_6_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_2_1_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_2_1_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_2_2_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_2_2_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_2_3_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_2_3_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_2_4_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_2_4_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_2_5_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_2_5_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V2x6_2_6_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V2x6_2_6_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V3_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V3_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V4_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V4_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_12V5_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_12V5_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_3_3V_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_3_3V_en_us", resourceCulture);
            }
        }

        internal static string PSU_OCP_5V_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OCP_5V_en_us", resourceCulture);
            }
        }

        internal static string PSU_OPP_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OPP_en_us", resourceCulture);
            }
        }

        internal static string PSU_OTP_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OTP_en_us", resourceCulture);
            }
        }

        internal static string PSU_OVP_12V_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OVP_12V_en_us", resourceCulture);
            }
        }

        internal static string PSU_OVP_3_3V_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OVP_3_3V_en_us", resourceCulture);
            }
        }

        internal static string PSU_OVP_5V_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_OVP_5V_en_us", resourceCulture);
            }
        }

        internal static string PSU_UVP_12V_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_UVP_12V_en_us", resourceCulture);
            }
        }

        internal static string PSU_UVP_3_3V_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_UVP_3_3V_en_us", resourceCulture);
            }
        }

        internal static string PSU_UVP_5V_en_us
        {
            get
            {
                return ResourceManager.GetString("PSU_UVP_5V_en_us", resourceCulture);
            }
        }
    }
}
