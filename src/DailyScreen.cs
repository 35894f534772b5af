/*
 * Screen controller with no behaviour beyond its SSController base.
 */
using UnityEngine;

public class DailyScreen : SSController
{
}
