using UnityEngine;

public class qInputRotation : MonoBehaviour {
	
	public string axisNameX = "Mouse X";//имя оси на жвижение по Х
	public string axisNameY = "Mouse Y";//имя оси на жвижение по Y
	
	public ZoneClass zoneSettings = new ZoneClass();//зона тача
	
	Rect touchZone; //переменная для хранения прямоугольника касания
	private int touchID = -1;//индификатор касания
	private bool isDrag = false;//переменная движения
	
	public bool remoteTest = false;
	public bool isDebug = false;
	
	private float dpi;
	
	private bool _active = true;
	
	Vector2 _value;
	Vector3 touchLast;
	
	static qInputRotation instance;
	
	//—————————————————————————————————————————————————————————————————————— ИНИЦИАЛИЗАЦИЯ
	void Start () 
	{
		// SetActive reads this static, so it needs Start to have run on some instance first.
		instance = this;
		
		// Built once, so later resolution or orientation changes keep the old zone.
		touchZone = CreateRect(zoneSettings);//создаем зону касания
		// Scales by dpi per hundred: 160 dpi gives 1.6, halving a 3.2 pixel delta to 2.
		dpi = Screen.dpi/100;//DPI
		if (dpi == 0) dpi = 1.6f; //если нету DPI, то пишем значение для планшета
	}        
	
	//—————————————————————————————————————————————————————————————————————— СБРОС
	void OnDisable()
	{
		qInput.SetAxis(axisNameX, 0);//сбрасываем обработку данных
		qInput.SetAxis(axisNameY, 0);
		touchID = -1;//и отпускаем касание
		isDrag = false;
	}
	
	void Update () 
	{
		if (!_active) return;
		InputTouch();
	}
	
	void InputTouch()
	{
		int touchCount = Input.touchCount;
		for (int tIndex = 0; tIndex < touchCount; tIndex++)
		{
			Touch t = Input.GetTouch(tIndex);
			
			//начало нажатия
			if (t.phase == TouchPhase.Began)
			{
				// Touch y counts from the bottom while the zone counts from the top, so y is
				// flipped.
				if (touchZone.Contains(new Vector3(t.position.x, Screen.height - t.position.y, 0)))
				{
					isDrag = true;
					// A later touch starting in the zone takes over from the one being tracked.
					touchID = t.fingerId;//записываем индфикатор нажатии (в случае одного касания = 0)
				}
			}
			
			//движение
			if (t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved)
			{
				// Stationary touches report zero delta, which brings the axes back to zero when
				// the finger stops.
				if (touchID == t.fingerId && isDrag)
				{
					_value = t.deltaPosition/dpi;
					qInput.SetAxis(axisNameX, _value.x);
					qInput.SetAxis(axisNameY, _value.y);
				}
			}
			
			//конец нажатия
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
			{
				if (touchID == t.fingerId && isDrag)
				{
					touchID = -1;
					isDrag = false;
					_value = Vector2.zero;
					qInput.SetAxis(axisNameX, _value.x);
					qInput.SetAxis(axisNameY, _value.y);
				}
			}
		}
	}
	
	void InputMouse()
	{
		//начало нажатия
		if (Input.GetMouseButtonDown(0))
		{
			if (touchZone.Contains(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0)))
			{
				isDrag = true;
				touchID = 1;//записываем произвольный индфикатор нажатии
				touchLast = Input.mousePosition;
			}
		}
		//движение
		if (Input.GetMouseButton(0))
		{
			if (touchID == 1 && isDrag)
			{
				Vector3 v = (Input.mousePosition - touchLast);
				_value = new Vector2(v.x*Time.deltaTime/dpi, v.y*Time.deltaTime/dpi);
				touchLast = Input.mousePosition;
			}
		}			
		//конец нажатия
		if (Input.GetMouseButtonUp(0))
		{
			if (touchID == 1 && isDrag)
			{
				touchID = -1;
				isDrag = false;
				_value = Vector2.zero;
			}
		}
	}
	
	//—————————————————————————————————————————————————————————————————————— СОЗДАЕМ ЗОНУ КАСАНИЯ
	private Rect CreateRect (ZoneClass w)
	{
		// Zone fields are screen percentages: defaults on 1280x720 give x 640, width 640, height
		// 720, the right half.
		float x = (Screen.width * w.x)/100f;
		float y = (Screen.height * w.y)/100f;
		float width = (Screen.width * w.width)/100f;
		float height = (Screen.height * w.height)/100f;
		
		Rect rect = new Rect(x, y, width, height);
		
		return rect;
	}
	
	[System.Serializable]
	public class ZoneClass
	{
		public int x = 50, y = 0; //координаты x,y
		public int width = 50, height = 100; //ширина, высота
	}
	
	public static void SetActive(bool a)
	{
		instance._active = a;
		// Deactivating also zeroes both axes; reactivating only resumes reading touches.
		if (!a) instance.OnDisable();
	}
}
