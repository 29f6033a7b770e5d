/*
 * Scrolls a sprite downward each frame. Once it falls to y -10.4, it is respawned at its starting
 * height with a random x in [-5, 5) and the next sprite in a fixed five-sprite cycle. Start seeds
 * Random, picks a random starting index and shows the first sprite. Stop halts all further
 * movement.
 */
using UnityEngine;

public class ParallaxObjs : MonoBehaviour {
	public float scrollspeed;
	
	private float fPos;
	
	private float yStart;
	
	private SpriteRenderer rend;
	
	public Sprite ufo;
	
	public Sprite crown;
	
	public Sprite sword;
	
	public Sprite bomb;
	
	public Sprite bones;
	
	private int iTexture;
	
	private bool bStop;
	
	// Use this for initialization
	void Start ()
	{
		fPos = Time.smoothDeltaTime;
		yStart = transform.localPosition.y;
		
		Random.seed = 4;
		
		rend = GetComponent<SpriteRenderer>();
		
		// (int) applies to Time.time before the multiply, so the seed is whole seconds times 100;
		// for example, 3.7 s gives 300.
		Random.seed = (int)Time.time * 100;
		
		// The integer Range excludes 4, so the first sprite is ufo, crown, sword or bomb, never
		// bones.
		iTexture = Random.Range(0, 4);
		
		ChangeSprite();
		
		bStop = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(bStop)
			return;
		
		// The step ends up as smoothDeltaTime × scrollspeed². For example, a speed of 2 at 0.02 s
		// gives a drop of 0.08. MoveTowards caps each frame's move at 1 unit.
		fPos = Time.smoothDeltaTime * scrollspeed;
		if (transform.localPosition.y > -10.4)
		{
			transform.localPosition	= Vector3.MoveTowards(transform.localPosition,
				new Vector3(transform.localPosition.x,					// <- Where the transform is now
				transform.localPosition.y + (fPos) * -scrollspeed,	// <- Where we want it to go
				transform.localPosition.z), 1);

		}
		else
		{
			float movement = Random.Range(-5.0f, 5.0f);
			transform.localPosition = new Vector3(movement, yStart, transform.localPosition.z);
			ChangeSprite();
		}
	}
	
	void ChangeSprite()
	{
		
		// Each branch shows the sprite for the current index and then advances the index. If that
		// slot is null, nothing changes and the cycle stays on that index.
		if (iTexture == 0 && ufo != null)
		{
			rend.sprite = ufo;
			iTexture = 1;
			transform.localScale = new Vector3(0.5f, 0.5f, 1);
		}
		else if (iTexture == 1 && crown != null)
		{
			rend.sprite = crown;
			iTexture = 2;
			transform.localScale = new Vector3(0.25f, 0.25f, 1);
		}
		else if (iTexture == 2 && sword != null)
		{
			rend.sprite = sword;
			iTexture = 3;
			transform.localScale = new Vector3(0.25f, 0.25f, 1);
		}
		else if (iTexture == 3 && bomb != null)
		{
			rend.sprite = bomb;
			iTexture = 4;
			transform.localScale = new Vector3(0.5f, 0.5f, 1);
		}
		else if (iTexture == 4 && bones != null)
		{
			rend.sprite = bones;
			iTexture = 0;
			transform.localScale = new Vector3(0.75f, 0.75f, 1);
		}
	}
	
	void Stop()
	{
		bStop = true;
	}
}
