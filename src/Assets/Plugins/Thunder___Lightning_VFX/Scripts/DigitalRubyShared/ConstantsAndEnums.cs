using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    /// <summary>
    /// Various modes to determine how to sort against the camera
    /// </summary>
    public enum CameraMode
    {
        /// <summary>
        /// Automatically sort by perspective if main camera is perspective, otherwise XY
        /// </summary>
        Auto,

        /// <summary>
        /// Camera is perspective projection
        /// </summary>
        Perspective,

        /// <summary>
        /// Camera is an orthographic projection, XY is the sort plane
        /// </summary>
        OrthographicXY,

        /// <summary>
        /// Camera is an orthographic projection, XZ is the sort plane
        /// </summary>
        OrthographicXZ,

        /// <summary>
        /// Unknown camera, or sorting not needed
        /// </summary>
        Unknown
    }

    /// <summary>
    /// Lightning quality settings
    /// </summary>
    public enum LightningBoltQualitySetting
    {
        /// <summary>
        /// Script controls each prefab individually
        /// </summary>
        UseScript,

        /// <summary>
        /// Each prefab should be limited to the quality settings
        /// </summary>
        LimitToQualitySetting,
    }
}
