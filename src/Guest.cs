/*
 * Models one guest's happiness as a float lowered over time. In the lobby it falls at a fixed
 * rate; in a room it falls with the distance between the room's environment and the guest's
 * preferences, and with dirt. The nightly price is subtracted before happiness is sorted into
 * seven bands, so a pricier room needs a happier guest for the same band. OnHappinessStateChanged
 * fires when an update changes the band, and each update rebuilds DebugText.
 */
using UnityEngine;

public class Guest
{
	public System.Action OnHappinessStateChanged = () => { };
    public System.Action OnPositionChanged = () => { };

	// Preferences about the environment (difference sums up)
	public EnvironmentFactors EnvironmentPreferences = new EnvironmentFactors();

	// Paying preferences
	public int PaysPricePerNight;

	// Happiness without the environment
	private float _happiness = 1.0f;

	// How fast does _happiness fall towards unhappy (while in a room)
	private float _unhappinessFromEnvironment = 0.05f;

	// How much below these preferences does _happines fall (cleanliness goes from 0 to 1) (while in a room)
	public float MinimumCleanliness = 0.5f;
	private float _unhappinessFromCleanliness = 0.1f;

	// How fast does _happines fall towards unhappy (while in the lobby)
	public float LobbyUnhappiness = 1;

	public GuestPositions CurrentPosition { get; set; }

	public HappinessTypes Happiness
	{
		get
		{
			// Bands are sixths of the price-corrected value. For example, _happiness 0.9 at 450
			// per night gives 0.9 - 0.5 = 0.4, which is Neutral.
			if (HappinessPriceCorrected > (5.0f / 6.0f))
				return HappinessTypes.ExtremelyHappy;
			if (HappinessPriceCorrected > (4.0f / 6.0f))
				return HappinessTypes.VeryHappy;
			if (HappinessPriceCorrected > 0.5f)
				return HappinessTypes.Happy;
			if (HappinessPriceCorrected > (2.0f / 6.0f))
				return HappinessTypes.Neutral;
			if (HappinessPriceCorrected > (1.0f / 6.0f))
				return HappinessTypes.Unhappy;
			if (HappinessPriceCorrected > 0.0f)
				return HappinessTypes.VeryUnhappy;
			else
				return HappinessTypes.ExtremelyUnhappy;
		}
	}

	/// <summary>
	/// Stars ignore the price: 0.9 gives floor(4.5) = 4, and only a _happiness of 1 reaches 5.
	/// </summary>
	public int StarsRating { get { return Mathf.FloorToInt(Mathf.Clamp(_happiness * 5.0f, 0.0f, 5.0f)); } }

	public string DebugText { get; private set; }

	/// <summary>
	/// Prices at or below 200 subtract nothing, and prices at or above 700 subtract 1.
	/// </summary>
	private float HappinessPriceCorrected { get { return (_happiness - Mathf.InverseLerp(200, 700, PaysPricePerNight)); } }

	public void UpdateInRoom(float deltatime, EnvironmentFactors environment, float cleanliness, int pricePerNight)
	{
		HappinessTypes oldHappiness = Happiness;

		PaysPricePerNight = pricePerNight;

		float envDiff = EnvironmentPreferences.GetDifference(environment);
		_happiness = _happiness - (envDiff * deltatime * _unhappinessFromEnvironment);

		if (cleanliness < MinimumCleanliness)
		{
			// The extra loss scales from 0 at MinimumCleanliness up to full at 0. Cleanliness 0.25
			// with the default 0.5 costs half of _unhappinessFromCleanliness per unit time.
			_happiness = _happiness - (Mathf.InverseLerp(MinimumCleanliness, 0.0f, cleanliness) * deltatime * _unhappinessFromCleanliness);
		}

		if (Happiness != oldHappiness)
		{
			OnHappinessStateChanged();
		}

		// Reads the first three factors, so the factor array must hold at least three.
		DebugText = "Guest\nH: " + _happiness + "\nP1: " + EnvironmentPreferences.Factors[0] + "\nP2: " + EnvironmentPreferences.Factors[1] + "\nP3: " + EnvironmentPreferences.Factors[2];
	}

	public void UpdateInLobby(float deltatime)
	{
		HappinessTypes oldHappiness = Happiness;
		// Lobby guests pay nothing, so the price correction is 0 while they wait.
		PaysPricePerNight = 0;

		_happiness = _happiness - (LobbyUnhappiness * deltatime * _unhappinessFromEnvironment);

		if (Happiness != oldHappiness)
		{
			OnHappinessStateChanged();
		}

		DebugText = "Guest\nH: " + _happiness + "\nP1: " + EnvironmentPreferences.Factors[0] + "\nP2: " + EnvironmentPreferences.Factors[1] + "\nP3: " + EnvironmentPreferences.Factors[2];
	}
}
