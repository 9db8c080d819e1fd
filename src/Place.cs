/*
 * Holds one location's data, built from a database row: its localized name, background sprite,
 * music, linked place ids, enemy and boss lists, town flag, hire and shop lists, and the equipment
 * ids that can be found there.
 */
using UnityEngine;
using System.Collections.Generic;

public class Place {
    public int ID { get; set; }
    public string Name { get; set; }
    public Sprite Image { get; set; }
    const int MAXEXP = 10000;
    const int MAXLEVEL = 10;
    public int Difficulty { get; set; }
    public int OpenPlaceId { get; set; }
    public int AutoProceesId { get; set; }
    public List<int> enemyIds;
    public List<int> bossIdsAndPosition;
    public bool IsTown { get; set; }
    public List<int> hirePlayerIds;
    public List<int> purchaseIds;
    public List<int> findableIds;
    public string BGM { get; set; }
    public int particleId { get; set; }
    public bool sky = false;

    public Place(Google2u.PlaceDBRow r) {
        // The Japanese column is used when the localizer reports Japanese, and the English column
        // in every other case.
        if (LocalizeMgr.instance.IsJP)
            this.Name = r._name;
        else
            this.Name = r._nameEn;
        this.ID = r._placeId;
        // The background is loaded from Resources under BG by the row's file name; if no such
        // sprite exists, Image is null.
        this.Image = Resources.Load<Sprite>("BG/" + r._background);
        this.BGM = r._bgm;
        this.OpenPlaceId = r._openPlaceId;
        this.AutoProceesId = r._autoProceedPlaceId;
        this.enemyIds = r._enemies;
        this.bossIdsAndPosition = r._boss;
        this.IsTown = r._isTown;
        this.hirePlayerIds = r._hirePlayerIds;
        this.purchaseIds = r._purchaseEquipIds;
        // Findable equipment is not stored as a list in the row; the general database resolves it
        // from the row's start and end bounds.
        findableIds = GameManager.instance.generalDB.FindAllFindableEquipIds(r._findableStart, r._findableEnd);
    }
}
