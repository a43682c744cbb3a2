/*
 * Turns a numeric item id into a new instance of the matching prefab and configures its component.
 * Ids 0–5 give minerals, 6–9 molds, 10–17 stones, 18–23 gems, 24–35 boosters and 42–47
 * collectibles. Two ids from Constants give a sausage or a water drop, built from prefabs on the
 * board. Each created element then gets the raw id through setId. An unmatched id returns null.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour {

	public Element mineral;
	public Element gem;
	public Molt  mold;
	public Element stone;
	public Element booster;
	public Element collectible;


	public Element getNewItem(int pItemId)
	{
		Element element = null;

		switch(pItemId)
		{
			//Mineraux 
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				element = Instantiate(mineral) as Element;
				// Nature is one-based: id 0 gives nature 1, and id 5 gives nature 6.
				element.GetComponent<Mineral>().setNature((short)(pItemId + 1));
				break;

			//Gemstones
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			case 23:
				element = Instantiate(gem) as Element;
				// Gems use the same one-based nature: id 18 gives 1, and id 23 gives 6.
				element.GetComponent<Gem>().setNature((short)(pItemId - 18 + 1));
				break;

			//Molds
			case 6:
			case 7:
			case 8:
			case 9:
				element = Instantiate(mold) as Element;
				// Mold type is zero-based: id 6 gives type 0, and id 9 gives type 3.
				element.GetComponent<Molt>().setType((short)(pItemId - 6));
				break;

			//Stones
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
				element = Instantiate(stone) as Element;
				// Stones, collectibles and boosters keep the raw item id on their component.
				element.GetComponent<Stone>().setId((short)(pItemId));
				break;

			case Constants.SAUSAGE_ITEM_ID:
				// These prefabs come from the board on the main camera's Game, not from this
				// object's fields.
				element = Instantiate(Camera.main.GetComponent<Game>().board.sausagePrefab) as Element;
				element.GetComponent<Sausage>().init();

				break;

			case Constants.WATER_DROP_ITEM_ID:
				element = Instantiate(Camera.main.GetComponent<Game>().board.waterDrop) as Element;
				element.GetComponent<WaterDrop>().init();

				break;

			//Collectible
			case 42:
			case 43:
			case 44:
			case 45:
			case 46:
			case 47:
				element = Instantiate(collectible) as Element;
				element.GetComponent<Collectible>().setId((short)pItemId);
				break;

			//Booster
			case 24:
			case 25:
			case 26:
			case 27:
			case 28:
			case 29:
				element = Instantiate(booster) as Element;
				element.GetComponent<Booster>().setId((short)pItemId);
				break;
			
			// Ids 30 to 35 set up a booster exactly as ids 24 to 29 do.
			case 30:
				element = Instantiate(booster) as Element;
				element.GetComponent<Booster>().setId((short)pItemId);
				break;
			
			case 31:
				element = Instantiate(booster) as Element;
				element.GetComponent<Booster>().setId((short)pItemId);
				break;
			
			case 32:
				element = Instantiate(booster) as Element;
				element.GetComponent<Booster>().setId((short)pItemId);
				break;
			
			case 33:
				element = Instantiate(booster) as Element;
				element.GetComponent<Booster>().setId((short)pItemId);
				break;
			
			case 34:
				element = Instantiate(booster) as Element;
				element.GetComponent<Booster>().setId((short)pItemId);
				break;
			
			case 35:
				element = Instantiate(booster) as Element;
				element.GetComponent<Booster>().setId((short)pItemId);
				break;
		}

		// An unmatched id leaves element null, and callers get null back.
		if(element != null)
			element.setId ((short)pItemId);

		return element;
	}
}
