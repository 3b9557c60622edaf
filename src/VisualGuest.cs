/*
 * Shows a guest's mood as a smiley sprite and, while the guest is hovered in the lobby, a bubble
 * with its three environment preference values. Init binds the guest and must run before Update
 * reads it; Update polls the Wobbler found in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VisualGuest : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	private Guest _guest;
	public Guest guest { get { return _guest; } }

	private Wobbler _wobbler;
	private bool _wasWobblyLastFrame;

	public SpriteRenderer SmileyRenderer;
	public RoomInfo StatsBubble;

	public Sprite ExtremelyHappy;
	public Sprite VeryHappy;
	public Sprite Happy;
	public Sprite Neutral;
	public Sprite Unhappy;
	public Sprite VeryUnhappy;

	public Sprite WobbelSprite;

	public void Init (Guest guest) {
		_guest = guest;
		// Subscribing keeps the smiley in sync with later changes; the direct call below sets the
		// first sprite.
		_guest.OnHappinessStateChanged += HappinessStateChanged;
		StatsBubble.SetData(_guest.EnvironmentPreferences.Factors[0], _guest.EnvironmentPreferences.Factors[1], _guest.EnvironmentPreferences.Factors[2]);
		HappinessStateChanged();
	}

	void Start () {
		_wobbler = GetComponent<Wobbler>();
		StatsBubble.gameObject.SetActive(false);
	}


	void Update () {

		// Sums the absolute swing and swing speed; e.g. amplitude 0.05 plus velocity 0.04 gives
		// 0.09, which still counts as still.
		bool isWobbleNow = Mathf.Abs(_wobbler.WobbleVelocity) + Mathf.Abs(_wobbler.WobbleAmplitude) > 0.1f;
		// Sprites are set only when the wobble state flips, so the wobble sprite isn't rewritten
		// every frame and the mood sprite returns once swaying stops.
		if (isWobbleNow != _wasWobblyLastFrame) {
			if(isWobbleNow) {
				SmileyRenderer.sprite = WobbelSprite;
			} else {
				HappinessStateChanged();
			}
		}
		_wasWobblyLastFrame = isWobbleNow;
	}


	void HappinessStateChanged () {
		switch (_guest.Happiness) {
		    case HappinessTypes.ExtremelyHappy:
				SmileyRenderer.sprite = ExtremelyHappy;
			break;
		    case HappinessTypes.VeryHappy:
				SmileyRenderer.sprite = VeryHappy;
			break;
		    case HappinessTypes.Happy:
				SmileyRenderer.sprite = Happy;
			break;
		    case HappinessTypes.Neutral:
				SmileyRenderer.sprite = Neutral;
			break;
		    case HappinessTypes.Unhappy:
				SmileyRenderer.sprite = Unhappy;
			break;
		    case HappinessTypes.VeryUnhappy:
				SmileyRenderer.sprite = VeryUnhappy;
			break;
		    case HappinessTypes.ExtremelyUnhappy:
			break;
		}
	}

	public void OnPointerEnter (PointerEventData eventData) {
		// The bubble appears only for guests waiting in the lobby, while leaving hides it in every
		// position.
		if (guest.CurrentPosition == GuestPositions.InLobby) {
			StatsBubble.gameObject.SetActive(true);
		}
	}
	public void OnPointerExit (PointerEventData eventData) {
		StatsBubble.gameObject.SetActive(false);
	}
}
