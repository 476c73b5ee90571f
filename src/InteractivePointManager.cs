/*
 * Keeps the apartment's room table and answers the wife's queries about it. Start fills each
 * room's InteractivePoints list from the InteractivePoint components under that room's
 * ParentObject. The Balcony is not among the rooms filled, and a room with no ParentObject keeps
 * whatever list it already had. WifeDirector then calls the two lookups with its current or target
 * Room, getting either the point list or the whole RoomData.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * This class manages metadata for the different interactable points in the game
 * Generally used in connection with the WifeDirector, which requests data about different
 * rooms in the game, primarily interactable points
 */
public class InteractivePointManager : MonoBehaviour {

	/* Attributes */
	public ApartmentData		Apartment;


	/* Methods */
	/*
	 * Returns a List of default Interactivevpoints, in accordance with the room that is passed in
	 */
	public List<InteractivePoint> GetCurrentPointsInRoom(Room CurrentRoom) {
		
		// Hands back the list stored in the RoomData itself, not a copy, so any change a caller
		// makes to it alters the room's points for every later query.
		switch (CurrentRoom) {
			case Room.Balcony: {
				return Apartment.Balcony.InteractivePoints;
			}
			case Room.BathRoom: {
				return Apartment.BathRoom.InteractivePoints;
			}
			case Room.BedRoom: {
				return Apartment.BedRoom.InteractivePoints;
			}
			case Room.Den: {
				return Apartment.Den.InteractivePoints;
			}
			case Room.Kitchen: {
				return Apartment.Kitchen.InteractivePoints;
			}
			case Room.LivingRoom: {
				return Apartment.LivingRoom.InteractivePoints;
			}
		}

		// Invalid Room requested
		return null;
	}

	/*
	 * Returns a Room Data object, in accordance with the Room that is passed in
	 */
	public RoomData GetCurrentRoomData(Room CurrentRoom) {
		// Only the six Room values below give a result, and WifeDirector reads fields straight off
		// the returned RoomData, so it relies on the Room passed being one of them.
		switch (CurrentRoom) {
			case Room.Balcony: {
				return Apartment.Balcony;
			}
			case Room.BathRoom: {
				return Apartment.BathRoom;
			}
			case Room.BedRoom: {
				return Apartment.BedRoom;
			}
			case Room.Den: {
				return Apartment.Den;
			}
			case Room.Kitchen: {
				return Apartment.Kitchen;
			}
			case Room.LivingRoom: {
				return Apartment.LivingRoom;
			}
		}

		// Invalid Room requested
		return null;
	}

	/*
	 * Populates the Apartment Room Data Object with default values
	 */
	void Start() {
		/* Begin Generating Room data */
		if (Apartment.Den.ParentObject) {
			// With no argument, GetComponentsInChildren also searches the parent itself and skips
			// inactive objects; its array is copied into a new list.
			this.Apartment.Den.InteractivePoints = new List<InteractivePoint> (Apartment.Den.ParentObject.GetComponentsInChildren<InteractivePoint> ());
		}
		if (Apartment.BathRoom.ParentObject) {
			this.Apartment.BathRoom.InteractivePoints = new List<InteractivePoint> (Apartment.BathRoom.ParentObject.GetComponentsInChildren<InteractivePoint> ());
		}
		if (Apartment.BedRoom.ParentObject) {
			this.Apartment.BedRoom.InteractivePoints = new List<InteractivePoint> (Apartment.BedRoom.ParentObject.GetComponentsInChildren<InteractivePoint> ());
		}
		if (Apartment.Kitchen.ParentObject) {
			this.Apartment.Kitchen.InteractivePoints = new List<InteractivePoint> (Apartment.Kitchen.ParentObject.GetComponentsInChildren<InteractivePoint> ());
		}
		if (Apartment.LivingRoom.ParentObject) {
			this.Apartment.LivingRoom.InteractivePoints = new List<InteractivePoint> (Apartment.LivingRoom.ParentObject.GetComponentsInChildren<InteractivePoint> ());
		}
		/* END Generating Room Data */
	}

	void Update() {
			
	} 
}
