/// <summary>
/// Select which backend is to be used for shadow rendering.
/// 
/// <ul>
/// <li><see cref="StencilBuffer"/> uses the stencil buffer and performs an optimized multi-pass stencil operation.</li>
/// <li><see cref="StencilBufferNoTwoSided"/> is the same as <see cref="StencilBuffer"/> but better suited for cards not supporting two-sided stencil operation.</li>
/// <li><see cref="AlphaChannel"/> uses alpha blending. You need to make sure no alpha channel is used in the view otherwise shadows won't render. This backend is for devices not supporting
///    a stencil buffer.</li>
/// <li><see cref="AlphaChannelNoBlendOp"/> is the same as <see cref="AlphaChannel"/> without shadow blending. This reduces fill-rate significantly but shadows may have self-shadow artifacts.
///    Only use for very low-end devices.</li>
/// </ul>
/// </summary>
public enum ShadowVolumeBackend
{
	/// <summary>
	/// Order matters if values are stored or compared as integers: stencil backends first, then the
	/// alpha-channel fallbacks.
	/// </summary>
	StencilBuffer,
	StencilBufferNoTwoSided,
	AlphaChannel,
	AlphaChannelNoBlendOp
}
