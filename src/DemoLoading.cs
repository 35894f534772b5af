using UnityEngine;

public class DemoLoading : SSController
{

}
