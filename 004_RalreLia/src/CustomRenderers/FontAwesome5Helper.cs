/*
 * Maps a Font Awesome 5 font alias to the name the current platform uses to load that font. When
 * running on iOS it returns a family name. Other platforms get an .otf file name followed by "#"
 * and a style name. Aliases that are not listed give an empty string.
 */
using System;
using Xamarin.Forms;

namespace RalreLia.CustomRenderers
{
    public static class FontAwesome5Helper
    {
        /// <summary>
        /// sName must not be null, because Equals is called on it directly. The match ignores case
        /// under the current culture, so "fontawesome5solid" is treated the same as
        /// "FontAwesome5Solid".
        /// </summary>
        public static string FontAwesome5FontName(string sName)
        {
            // Device.RuntimePlatform is compared with the literal "iOS", so every platform that is
            // not iOS takes the file-based branch.
            if (Device.RuntimePlatform == "iOS")
            {
                // Two aliases can share one result. For example, both "FontAwesome5Solid" and
                // "FontAwesome5ProSolid" give "FontAwesome5Pro-Solid" on iOS.
                if (sName.Equals("FontAwesome5Solid", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5Pro-Solid";

                if (sName.Equals("FontAwesome5ProSolid", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5Pro-Solid";

                if (sName.Equals("FontAwesome5BrandsRegular", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5Brands-Regular";

                if (sName.Equals("FontAwesome5DuotoneSolid", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5Duotone-Solid";

                if (sName.Equals("FontAwesome5Regular", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5Pro-Regular";

                if (sName.Equals("FontAwesome5ProRegular", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5Pro-Regular";

                if (sName.Equals("FontAwesome5ProLight", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5Pro-Light";

                // Any alias not listed above falls through to an empty string rather than an
                // exception, so callers must handle that result.
                return string.Empty;
            }
            else
            {
                // Here the result names a font file and a style. For example, "FontAwesome5Solid"
                // gives "FontAwesome5ProSolid.otf#Solid".
                if (sName.Equals("FontAwesome5Solid", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5ProSolid.otf#Solid";

                if (sName.Equals("FontAwesome5ProSolid", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5ProSolid.otf#Solid";
                
                if (sName.Equals("FontAwesome5BrandsRegular", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5Brands.otf#Regular";

                if (sName.Equals("FontAwesome5DuotoneSolid", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5DuotoneSolid.otf#Solid";

                if (sName.Equals("FontAwesome5Regular", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5ProRegular.otf#Regular";

                if (sName.Equals("FontAwesome5ProRegular", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5ProRegular.otf#Regular";

                if (sName.Equals("FontAwesome5ProLight", StringComparison.CurrentCultureIgnoreCase))
                    return "FontAwesome5ProLight.otf#Light";

                return string.Empty;
            }
        }
    }
}
