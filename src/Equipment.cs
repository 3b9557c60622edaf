/*
 * Tracks the cleanliness and condition of one piece of equipment, each kept within 0..1. Update
 * moves both by the definition's in-use or idle rates times deltatime. Dirty and broken mean below
 * 0.5, and OnEquipmentStateChanged fires only when an Update moves either flag across that
 * threshold.
 */
using UnityEngine;

public class Equipment
{
	public EquipmentDefinition Definition;
	public System.Action<Equipment> OnEquipmentStateChanged = (x) => { };
	private float _cleanliness = 1;
	private float _condition = 1;

	public bool IsDirty { get { return _cleanliness < 0.5f; } }
	public bool IsBroken { get { return _condition < 0.5f; } }

	/// <summary>
	/// These setters neither clamp nor raise the event; the next Update clamps the values.
	/// </summary>
	public float Cleanliness { get { return _cleanliness; } set { _cleanliness = value; } }
	public float Condition { get { return _condition; } set { _condition = value; } }

	public void Update(float deltatime, bool isInUse)
	{
		bool wasBroken = IsBroken;
		bool wasDirty = IsDirty;

		if (isInUse)
		{
			_cleanliness = _cleanliness + Definition.ChangeCleanlinessInUse * deltatime;
			_condition = _condition + Definition.ChangeConditionInUse * deltatime;
		}
		else
		{
			_cleanliness = _cleanliness + Definition.ChangeCleanlinessNotInUse * deltatime;
			_condition = _condition + Definition.ChangeConditionNotInUse * deltatime;
		}

		_cleanliness = Mathf.Clamp01(_cleanliness);
		_condition = Mathf.Clamp01(_condition);

		if (wasBroken != IsBroken || wasDirty != IsDirty)
		{
			OnEquipmentStateChanged(this);
		}
	}
}
