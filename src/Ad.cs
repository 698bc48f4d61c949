/*
 * Enumerates banner sizes and positions, both numbered from 1; TABLET_BANNER is obsolete.
 */
using System;

public enum IronSourceBannerSize
{
	BANNER = 1,
	LARGE_BANNER,
	RECTANGLE_BANNER,
	[Obsolete]
	TABLET_BANNER,
	SMART_BANNER
}
public enum IronSourceBannerPosition
{
	TOP = 1,
	BOTTOM
}
