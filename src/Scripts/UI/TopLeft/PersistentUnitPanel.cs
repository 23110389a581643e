/*
 * Fills the top-left panel from a UnitMain: name, HP text, and the HP and charge sub-panels. It
 * keeps that unit so Refresh can redraw it later, but only while the panel is active.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PersistentUnitPanel : MonoBehaviour
{
  public Text NameText;
  public Text HPText;

  public HPPanel HP;
  public PrimaryChargePanel PrimaryCharge;
  public SecondaryChargePanel SecondaryCharge;

  public UnitMain PersistentUnit;

  public void DisplayUnit(UnitMain unit)
  {
    PersistentUnit = unit;
    NameText.text = unit.GetName().ToUpper();
    HPText.text = unit.GetHP() + "/" + unit.GetHPCap();

    HP.SetHP(unit.GetHP());
    // A charge panel that is inactive in the hierarchy is skipped and keeps its old value until a
    // later refresh finds it shown.
    if (PrimaryCharge.gameObject.activeInHierarchy)
      PrimaryCharge.SetCharge(unit.PrimarySkill.charge);

    if (SecondaryCharge.gameObject.activeInHierarchy)
      SecondaryCharge.SetCharge(unit.SecondarySkill.charge);
  }

  public void Refresh()
  {
    if (PersistentUnit != null && this.gameObject.activeInHierarchy)
    {
      DisplayUnit(PersistentUnit);
    }
  }
}
