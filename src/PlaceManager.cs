/*
 * Holds the place list passed to Init, which must run before FindById or LastPlaceId. Also holds
 * the cleared-place ID sets read elsewhere, such as by RebirthManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlaceManager : MonoBehaviour {
    public HashSet<int> clearedPlaceIds;
    public HashSet<int> firstClearedPlaceIds;

    private List<Place> places;

    public void Init(List<Place> places) {
        this.places = places;
    }

    public Place FindById(int id) {
        // Gives null for an unknown id.
        return places.FirstOrDefault(p => p.ID == id);
    }

    public int LastPlaceId() {
        return places.Max(p => p.ID);
    }
}
