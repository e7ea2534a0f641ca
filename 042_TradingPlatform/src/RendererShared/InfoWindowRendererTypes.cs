/*
 * Exposes three writable static Type fields referring to the PrimaryInfoWindow,
 * SecondaryInfoWindow and TertiaryInfoWindow classes.
 */
using System;
using InfoWindowRenderers;
using RendererShared;
using InfoWindowSkins;

namespace RendererShared
{
    static class InfoWindowRendererTypes
    {
        public static Type PrimaryType = typeof(PrimaryInfoWindow);
        public static Type SecondaryType = typeof(SecondaryInfoWindow);
        public static Type TertiaryType = typeof(TertiaryInfoWindow);
    }
}
