using UnityEngine;

/// <summary> Class describing the details of a Main banner campaign </summary>
public class IasMainBannerDetails {

	/// <summary> The landing page URL the ad directs to (if exists; otherwise null) </summary>
	public string AdUrl { get; private set; }

	/// <summary> The texture object (from the local disk) used by this advertisement </summary>
	public Texture AdTexture { get; private set; }

	/// <summary> The ID of the slot associated to this campaign </summary>
	public int SlotId { get; private set; }

	/// <summary> Constructor </summary>
	/// <param name="adUrl">The landing page URL the ad directs to (if exists; otherwise null)</param>
	/// <param name="adTexture">The texture object (from the local disk) used by this advertisement </param>
	/// <param name="slotId">The slot's ID</param>
	public IasMainBannerDetails(string adUrl, Texture adTexture, int slotId) {
		// Values are set only here, because the setters are private to this class.
		AdUrl = adUrl;
		AdTexture = adTexture;
		// The slot ID is an int here, unlike the string slot ID of backscreen banners.
		SlotId = slotId;
	}

	/// <summary> Empty constructor </summary>
	public IasMainBannerDetails() {
	}
}
