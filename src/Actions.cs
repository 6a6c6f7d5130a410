using UnityEngine;

[RequireComponent(typeof(Animator))]

public class Actions : MonoBehaviour 
{
    //Объявление переменных
    private Animator animator;
    private float speed = 50; //Скорость поворота
    private GameObject fireMuzzlePosition;
    public AudioSource aud;                         //Источник звуков стрельбы
    public AudioClip fire;                          // Звук стрельбы
    private GameObject muzzleFlash; // зеленый шар - вспышка дула
    public Controler policeControler;
    public GameObject police;
    public float life;
    public bool isAliveE;
    private GameObject canvas;
    public bool trigger;
    public bool triggerStance;
    private float time;
    private int deathCount;
    public static int deadCounter;
    private int shotsFired;
    private int lastDamageAnimation = -1;
    private const int countOfDamageAnimations = 3;

    void Awake()
    {
        animator = GetComponent<Animator>(); // Присваиваем объекту класса Animator необходимый тип анимации
        // Adds a new source, replacing whatever was assigned to aud in the Inspector.
        aud = gameObject.AddComponent<AudioSource>(); // Получаем источник звука
        fire = Resources.Load("AK47") as AudioClip; //Получаем звук стрельбы для противника
    }

   
	void Start () // Use this for initialization
    {
        //Находим точку вылета выстрела из пулемета - дульную вспышку
        fireMuzzlePosition = transform.GetChild(2).transform.GetChild(2).transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(4).gameObject;
        canvas = GameObject.Find("Canvas"); //Объект - канвас, для доступа к нему в дальнейшем
    }

    void Update() 
    {
        //В случае, если наш враг ходит - это отдельная морзунка, которая ходит по полю в режиме подхода, бега и т.д.
        if ((gameObject.name == "ContractKiller 4" || gameObject.name == "ContractKiller 5") && triggerStance == false && life > 0)
            RunO();

        if(isAliveE && trigger)
    	{
    		Vector3 targetDir = police.transform.position - transform.position;

    		float step = speed * Time.deltaTime;
    		
    		// Turns at most speed*deltaTime radians per frame: 50 rad/s at 60 fps is about 0.83
    		// rad. LookRotation uses only the direction, so the length limit barely matters.
    		Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 100);

    		transform.rotation = Quaternion.LookRotation(newDir);
    	}

        // Runs every frame while life is at or below zero; Dead guards itself so it acts only
        // once, and the dead enemy neither fires nor walks.
        if (life <= 0)
        {
            Dead(); //Вызываем метод смерти
            isAliveE = false;
            return;
        }

        //Стрельба только в случае, если триггер слоя игрока пересекается с триггером врага - отрезки случайного промежутка. Если нет - останавливается и оглядывается
    	if(trigger == true)	
            {
                // The burst limit is drawn anew each frame from 3 to 6, because the upper bound is
                // exclusive; shotsFired counts the shots made in FireMoment.
                if (shotsFired <= Random.Range(3,7))
                {
                    if (policeControler.life > 0)
                    {
                        Firing();

                    }
                    else
                    {
                        //Если полицейский убит - прекращаем огонь
                        isAliveE = false;
                    }
                }
                else
                {
                    FiringToIdle();
                    time = (time + Time.deltaTime);
                    // After 5 s of idle time the shot count resets and a new burst starts.
                    if (time >= 5f)
                    {
                        shotsFired = 0;
                        time = 0f;
                    }
                }
            }
    		else
    		{
                if ((gameObject.name == "ContractKiller 4" || gameObject.name == "ContractKiller 5") && triggerStance == false)
                    RunO();
                else
                {
                    FiringToIdle();

                }
    		}
    }

    public void Stay() //Методы анимирования тела врага
    {
        animator.SetBool("Aiming", false);
        animator.SetFloat("Speed", 0.0f);
    }

    public void Walk() //Методы анимирования тела врага
    {
        animator.SetBool("Aiming", false);
        animator.SetFloat("Speed", 0.5f);
    }

    public void Run() //Методы анимирования тела врага
    {
        animator.SetBool("Aiming", false);
        animator.SetFloat("Speed", 1.0f);
    }

    public void Attack()
    {
        Aiming();
        animator.SetTrigger("Attack");
    }

    public void Death() //Методы анимирования тела врага
    {
        // Calling this again while dead returns the body to Idle.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Death"))
        {
            animator.Play("Idle", 0);
        }
        else
        {
            animator.SetTrigger("Death");
        }
    }

    public void Damage()
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Death"))
        {
	        // To avoid rapid repetition
	        int randomIndex = Random.Range(0, countOfDamageAnimations);
	        // Needs countOfDamageAnimations of at least 2, or this loop never ends.
	        while (randomIndex == lastDamageAnimation)
	        {    
	            randomIndex = Random.Range(0, countOfDamageAnimations);
	        }
	        
	        lastDamageAnimation = randomIndex;
	
	        animator.SetInteger("DamageID", randomIndex);
	        animator.SetTrigger("Damage");
	    }
    }

    public void Jump() //Методы анимирования тела врага
    {
        animator.SetBool("Squat", false);
        animator.SetFloat("Speed", 0.0f);
        animator.SetBool("Aiming", false);
        animator.SetTrigger("Jump");
    }

    public void Aiming() //Методы анимирования тела врага
    {
        animator.SetBool("Squat", false);
        animator.SetFloat("Speed", 0.0f);
        animator.SetBool("Aiming", true);
    }

    public void Sitting() //Методы анимирования тела врага
    {
        // Each call flips the crouch state.
        animator.SetBool("Squat", !animator.GetBool("Squat"));
        animator.SetBool("Aiming", false);
    }

    public void Firing() //Управление поведением тела при ведении огня
    {
        animator.SetBool("Firing", true);
        animator.SetBool("firingtoidle", false);
    }

    public void FiringToIdle() //Управление поведением тела когда не ведется огонь по игроку - отрезок в триггер зоне 
    {
        animator.SetBool("firingtoidle", true);
        animator.SetBool("Firing", false);
        animator.SetBool("walktorun", false);
    }

    public void Dead()
    {
        // deathCount makes the enemy count drop only once per enemy.
        if (deathCount == 0)
        {
            animator.SetTrigger("isDead");
            animator.SetBool("Firing", false);
            animator.SetBool("firingtoidle", false);
            animator.SetBool("Aiming", false);
            // deadCounter is static and shared by all enemies; it must start at the enemy count so
            // the victory check fires on the last death.
            deadCounter--; //Уменьшаем количество оставшихся врагов
            deathCount++;

            if(deadCounter <= 0)
            {
	            // The victory button is found at index 10 among the canvas children; reordering
	            // them breaks this.
	            canvas.transform.GetChild(10).gameObject.SetActive(true); //Отображаем кнопку победы
	        }
        }
    }

    public void RunO() //Методы анимирования тела врага
    {
        animator.SetBool("walktorun", true);
        animator.SetBool("runtowalk", false);
    }

    public void FireMoment() //Анимирование огня - момент вспышки
    {
        print("FireMoment");
        aud.PlayOneShot(fire); //Звук огня
        //Огонь изображается зеленым шаром - вспышка из дула огнестрельного оружия
        muzzleFlash = Instantiate(Resources.Load("Gun"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        // The flash becomes a child of the muzzle's grandchild; 0.15 s after each shot,
        // MuzzleDestroy removes that node's first child, which is the oldest flash.
        muzzleFlash.transform.parent = fireMuzzlePosition.transform.GetChild(0).transform.GetChild(0);
        muzzleFlash.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        muzzleFlash.transform.localEulerAngles = new Vector3(0, 180, 0);

        //Удаление вспышки (зеленый шар) спустя определенное время
        Invoke("MuzzleDestroy", 0.15f);

        //Общее кол-во единиц огня = кол-ву выстрелов по игроку
        shotsFired++;

        //Если полицейский жив - от его жизни отнимается единица
        if (isAliveE)
        {
	        // Each shot takes one life from the player. Once none is left, isAliveE is cleared,
	        // which also stops turning and further damage.
	        if (policeControler.life > 0)
	        {
                policeControler.life--;
            }
            else
            {
                isAliveE = false;
            }
        }
    }

    void MuzzleDestroy()
    {
        print("Muzzle Destroy");
        Destroy(fireMuzzlePosition.transform.GetChild(0).transform.GetChild(0).GetChild(0).gameObject);
    }
	
	/*--------------ЛОГИЧЕСКИЙ БЛОК--------------*/
	void OnTriggerEnter(Collider col) //Метод, который позволяет узнать, что триггерная зона пересечена
	{
		if(col.gameObject.name == "Marine_troop")
			trigger = true;
		
		if((gameObject.name == "ContractKiller 4" || gameObject.name == "ContractKiller 5") && (col.gameObject.name == "ContractKiller 4 Trigger" || col.gameObject.name == "ContractKiller 4 Trigger 1") )
        {
            triggerStance = true;
            animator.SetBool("runtowalk", true);
            animator.SetBool("walktorun", false);
            // Deleting the stance trigger makes it fire only once.
            Destroy(col.gameObject);
        }
	}
	
    void OnTriggerExit(Collider col) //Метод, который позволяет узнать, что полицейский ушел с пересечения с триггер зоной (не рассчитан на работу с несколькими триггер зонами)
    {
        if (col.gameObject.name == "Marine_troop")
            trigger = false;
    }
}
