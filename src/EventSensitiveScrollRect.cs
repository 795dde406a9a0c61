using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventSensitiveScrollRect : MonoBehaviour, IUpdateSelectedHandler {
	/// <summary>
	/// Extra clearance past the item edge, as a fraction of the item's height.
	/// </summary>
	private static float SCROLL_MARGIN = 0.3f; 
	// Declare a member variable to store the ScrollRect component in:
	private ScrollRect sr;


	// The Awake method will simply store the "ScrollRect" component in the sr member variable 
	// on the GameObject that this component is attached to:
	public void Awake() {
		sr = gameObject.GetComponent<ScrollRect>();
	}
	
	
	// Since our class is implementing the "IUpdateSelectedHandler" interface defined in the 
	// Unity's UnityEngine.EventSystems package, we need to declare the following method.
	//
	// This method will listen for the "selected" event emitted by the EventSystem while this
	// component is attached to a scroll view:
	public void OnUpdateSelected(BaseEventData eventData) {
		// First, we determine the amount of screen real-estate that we have to work with.
		// how tall is the content that can be scrolled within our view?
		float scrollableHeight = sr.content.rect.height;
		
		// And how large is the viewport?
		float contentAreaHeight = sr.viewport.rect.height;
		
		
		
		// Now, we find the top and bottom coordinates of the coordinate that is currently selected:
		float selectedElementTop = 
			eventData.selectedObject.transform.localPosition.y;
		// Top and bottom lie half the item's height either side of its local y, which assumes a
		// centred pivot.
		float selectedElementBottom = selectedElementTop + 
			eventData.selectedObject.GetComponent<RectTransform>().rect.height/2;
		selectedElementTop = selectedElementTop - 
			eventData.selectedObject.GetComponent<RectTransform>().rect.height/2;
		
		
		
		// Now, we store the position of the top and the bottom of the currently displayed "area" of the view.
		// first, we find the amount of unseen view space:
		float hidden_space = 
			(scrollableHeight - contentAreaHeight) * 
				sr.normalizedPosition.y;
		
		// then use that difference to figure out where the "edges" of our view lie in the 
     	// normal space of our scrollable content view:
		float viewTotalTop = hidden_space - scrollableHeight;
		// Example: content 1000, viewport 400 and normalizedPosition.y 0.5 give hidden_space 300,
		// a view top of -700 and a bottom of -300.
		float viewTotalBottom = viewTotalTop + contentAreaHeight;
		
		// Now, we need to figure out what needs to happen in the .normalizedPosition.y property of the scroll
		// rect in order for it to be adjusted to show our selected element:
		float newViewTop;
		
		// Scrolls only to the nearer edge plus SCROLL_MARGIN, so a 100-high item gets 30 units of
		// clearance.
		if(	selectedElementBottom > 
			(viewTotalBottom) ) { // if the bottom of the selected item is below the bottom of our view.
			// move the top of the view down to make our selected item visible:
			newViewTop = 
				selectedElementBottom - contentAreaHeight + 
					eventData.selectedObject.GetComponent<RectTransform>().rect.height *
						SCROLL_MARGIN;
		}
		
		else if(	selectedElementTop < 
					(viewTotalTop )
			) { // if the top of the selected item is above the top of our view. 
			
			// move the top of the view up to make our selected item visible:
			newViewTop = 
				selectedElementTop - 
					eventData.selectedObject.GetComponent<RectTransform>().rect.height *
						SCROLL_MARGIN;
		}
		
		else { // otherwise it is visible, and nothing needs to be done:
			return;
		}
		
		
		// finally, send the scroll rect to our desired position:
		float new_normalized_position = 
			(newViewTop + scrollableHeight) / 
				(scrollableHeight - contentAreaHeight);

		// Reverses the hidden_space formula. Clamp01 holds overshoot at the ends, and x is always
		// reset to 0.
		sr.normalizedPosition = new Vector2(0, Mathf.Clamp01(new_normalized_position));
	}
}
