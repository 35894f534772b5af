using UnityEngine;

public class PopUp : MonoBehaviour
{
	/* Hàm Start() được gọi trước khi update frame đầu tiên, ngay sau khi đối tượng này được kích hoạt.
	 * Sau đó mỗi lần đối tượng được tải, hàm Start sẽ được gọi một lần. */
	void Start ()  
	{
		
	}

	/* Hàm này được gọi 1 lần mỗi vòng lặp (kích thoát ngay đối tượng này có được tải hay không). */
	void Update () 
	{
		
	}
}
