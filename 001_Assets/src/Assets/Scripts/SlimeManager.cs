/*
 * Grows slime lines along the left and right walls as heights are reported to UpdateSlime. Each
 * side keeps its own list of zones, each a vertical range padded by connectRange with at most one
 * pooled line. A new height either widens a nearby zone or starts a new one. When a zone changes,
 * the wall vertices in its range are fetched and may replace the line's points. When a pooled line
 * is recycled, its zone is cleared and removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlimeManager : MonoBehaviour {

	private class SlimeZone {
		public Vector2 range;
		public Line line;
	}

	public RecyclablePrefab slimeLeft;
	public RecyclablePrefab slimeRight;
	public ZoneWallDataManager zoneWallDataManager;

	public float offset = 0.5f;
	public float connectRange = 0.5f;

	List<SlimeZone> _leftSlimeZones;
	List<SlimeZone> _rightSlimeZones;
	List<SlimeZone> _lstSlimeZones;

	void Awake()
	{
		_leftSlimeZones = new List<SlimeZone>();
		_rightSlimeZones = new List<SlimeZone>();
		
		TiledLinePool pool = GetComponent<TiledLinePool>();
		pool.Create();
		
		TiledLineHelper.SetupTiledLinePrefabs(slimeLeft, pool, false, true, false, LineAnchor.Left);
		TiledLineHelper.SetupTiledLinePrefabs(slimeRight, pool, false, false, false, LineAnchor.Right);
	}

	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}

	public void UpdateSlime(float height, bool isWallLeft) {
		if(!enabled) return;
		bool updateZone = false;
		// GetSlimeZone searches _lstSlimeZones, so this must be set before the lookup.
		_lstSlimeZones = (isWallLeft) ? _leftSlimeZones : _rightSlimeZones;

		// Get a zone or create new one
		int slimeZone = GetSlimeZone(height);
		// No zone is near, so one is started around the height; with connectRange 0.5 and height 3
		// the range is (2.5, 3.5).
		if(slimeZone == -1) {
			SlimeZone newSlimeZone = new SlimeZone();
			newSlimeZone.range.x = height - connectRange;
			newSlimeZone.range.y = height + connectRange;
			_lstSlimeZones.Add(newSlimeZone);
			slimeZone = _lstSlimeZones.Count - 1;
			updateZone = true;
		} else if(height + connectRange > _lstSlimeZones[slimeZone].range.y) {
			_lstSlimeZones[slimeZone].range.y = height + connectRange;
			updateZone = true;
		} else if(height - connectRange < _lstSlimeZones[slimeZone].range.x) {
			_lstSlimeZones[slimeZone].range.x = height - connectRange;
			updateZone = true;
		}

		// Update slimezone
		if(updateZone) {
			List<Vector2> points = zoneWallDataManager.GetWallVerticesInRange(isWallLeft, _lstSlimeZones[slimeZone].range.x, _lstSlimeZones[slimeZone].range.y, offset);
			// With fewer than two vertices no line is made, but the zone keeps its new range and
			// gets another try when it widens again.
			if(points.Count >= 2) {
				if(_lstSlimeZones[slimeZone].line == null) {
					GameObject go = (isWallLeft) ? slimeLeft.GetNextFree() : slimeRight.GetNextFree();
					go.SetActive(true);
					if(isWallLeft)
						go.GetComponent<Recyclable>().recycleEvent += HandlerecycleLeftEvent;
					else
						go.GetComponent<Recyclable>().recycleEvent += HandlerecycleRightEvent;
					_lstSlimeZones[slimeZone].line = go.GetComponent<LineComponent>().line;
				}
				// Points are replaced only when the vertex count differs from the line's current
				// count.
				if(points.Count != _lstSlimeZones[slimeZone].line.numPoints)
					_lstSlimeZones[slimeZone].line.SetPoints(points.ToArray());
			}
		}
	}

	void HandlerecycleLeftEvent (Recyclable recyclable)
	{
		recyclable.recycleEvent -= HandlerecycleLeftEvent;
		Handlerecycle(recyclable, true);
	}

	void HandlerecycleRightEvent (Recyclable recyclable)
	{
		recyclable.recycleEvent -= HandlerecycleRightEvent;
		Handlerecycle(recyclable, false);
	}

	void Handlerecycle (Recyclable recyclable, bool isLeft)
	{
		List<SlimeZone> lst = (isLeft) ? _leftSlimeZones : _rightSlimeZones;
		Line line = recyclable.GetComponent<LineComponent>().line;
		int zone = -1;
		for(int i = 0; i < lst.Count; i++) {
			if(lst[i].line == line) {
				zone = i;
				break;
			}
		}
		lst[zone].line.Clear();
		lst.RemoveAt(zone);
	}

	int GetSlimeZone(float height)
	{
		for(int i = 0; i < _lstSlimeZones.Count; i++) {
			// The match window is the zone range widened again by connectRange, exclusive at both
			// ends, so zone (2.5, 3.5) accepts heights strictly between 2.0 and 4.0.
			if(height > _lstSlimeZones[i].range.x - connectRange && height < _lstSlimeZones[i].range.y + connectRange)
				return i;
		}
		return -1;
	}
}
