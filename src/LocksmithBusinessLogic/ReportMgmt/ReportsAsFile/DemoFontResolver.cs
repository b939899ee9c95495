/*
 * Supplies PdfSharpCore with fonts. Family names matching the bundled family, or "dejavu sans", in
 * any letter case, map to one of four face keys chosen by bold and italic. GetFont turns those
 * keys back into font bytes, read from the assembly's resources through FontHelper. Every other
 * family is passed to PdfSharpCore's platform resolver. The key strings returned by
 * ResolveTypeface must match GetFont's cases exactly, because that switch compares
 * case-sensitively.
 */
using Common;
using PdfSharpCore.Fonts;
using System;
using System.Diagnostics.CodeAnalysis;

namespace LocksmithBusinessLogic.ReportMgmt.ReportsAsFile
{
    /// <summary>
    /// Font resolver for DEMO
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DemoFontResolver : IFontResolver
    {
        /// <summary>
        /// The family used for text whose family no resolver can find.
        /// </summary>
        public string DefaultFontName
        {
            get
            {
                return "HPSimplified";
            }
        }

        /// <summary>
        /// The name is lowercased before matching, so "HPSIMPLIFIED" and "HpSimplified" pick the
        /// same faces, and a null familyName throws at that call. For example, bold true and italic
        /// false give the key "HPSimplified#b".
        /// </summary>
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            switch (familyName.ToLower())
            {
                case "hpsimplified":
                case "dejavu sans": // the family the two font resources name themselves
                {
                    if (isBold)
                    {
                        return isItalic ?
                            new FontResolverInfo("HPSimplified#bi") :
                            new FontResolverInfo("HPSimplified#b");
                    }
                    return isItalic ?
                        new FontResolverInfo("HPSimplified#i") :
                        new FontResolverInfo("HPSimplified#");
                }

                default:
                    return PlatformFontResolver.ResolveTypeface(familyName, isBold, isItalic);
            }
        }

        /// <summary>
        /// Only the four keys built by ResolveTypeface are recognised here, with exact case. Any
        /// other face name falls through to null.
        /// </summary>
        public byte[] GetFont(string faceName)
        {
            switch (faceName)
            {
                case "HPSimplified#":
                    return FontHelper.HPSimplified;
                case "HPSimplified#b":
                    return FontHelper.HPSimplifiedBold;
                case "HPSimplified#i":
                    return FontHelper.HPSimplifiedItalic;
                case "HPSimplified#bi":
                    return FontHelper.HPSimplifiedBoldItalic;
            }
            return null;
        }
    }

    /// <summary>
    /// Maps each of the four faces to a resource file name. Two resources serve all four faces:
    /// regular and italic share one, and bold and bold-italic share the other. Each property goes
    /// through LoadFontData on every access, and this class caches nothing.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class FontHelper
    {
        public static byte[] HPSimplified
        {
            get
            {
                return LoadFontData("hpsimplified_rg-webfont.ttf");
            }
        }

        public static byte[] HPSimplifiedBold
        {
            get
            {
                return LoadFontData("hpsimplified-webfont.ttf");
            }
        }

        public static byte[] HPSimplifiedItalic
        {
            get
            {
                return LoadFontData("hpsimplified_rg-webfont.ttf");
            }
        }

        public static byte[] HPSimplifiedBoldItalic
        {
            get
            {
                return LoadFontData("hpsimplified-webfont.ttf");
            }
        }

        /// <summary>
        /// The file name is matched case-insensitively by uppercasing it. A name with no matching
        /// case returns null, and GetFont passes that null on unchanged.
        /// </summary>
        private static byte[] LoadFontData(string name)
        {
            byte[] result = null;
            switch (name.ToUpper())
            {
                case "HPSIMPLIFIED_RG-WEBFONT.TTF":
                    result = LocksmithBusinessLogic.Properties.Resources.hpsimplified_rg_webfont;
                    break;
                case "HPSIMPLIFIED-WEBFONT.TTF":
                    result = LocksmithBusinessLogic.Properties.Resources.hpsimplified_webfont;
                    break;
            }
            return result;
        }
    }
}
