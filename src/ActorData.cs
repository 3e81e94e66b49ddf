/*
 * Plain data objects with no logic of their own. ActorData holds one story character's display
 * settings. TestParent and TestChild show constructor chaining, where the base constructor runs
 * and logs before the derived one.
 */
using UnityEngine;

public class ActorData {
	public string name;
	public string texture;
	public GlobalEnum.ActorEmotion emotion;
	public string clothes;
	public string hair;
	public bool isAnima2D;
		
	public ActorData() {
		name = "Me";
		texture = "actor_0";
		emotion = GlobalEnum.ActorEmotion.Neutral;
		clothes = "Default";
		hair = "Straight";
		isAnima2D = false;
	}
	
	/// <summary>
	/// Any isAnim other than 1 leaves isAnima2D false. For example, 0 and 2 both give false.
	/// </summary>
	public ActorData(string name, string texture, int isAnim) {
		this.name = name;
		this.texture = texture;
		emotion = GlobalEnum.ActorEmotion.Neutral;
		clothes = "Default";
		hair = "Straight";
		isAnima2D = isAnim==1 ? true : false;
	}
}

public class TestParent
{
    public int x;

    public TestParent()
    {
        x = 0;
        Debug.Log("TestParnet");
    }
    public TestParent(int x)
    {
        this.x = x;
        Debug.Log("TestParnet X = "+x );
    }
}

public class TestChild : TestParent
{
    public int y;

 
   public TestChild()
       : base()
    {
        y = 0;
        Debug.Log("TestChild");
    }
    /// <summary>
    /// The base(y) call runs first. For example, new TestChild(5) logs "TestParnet X = 5" and then
    /// "TestChild Y = 5", and both x and y end up as 5.
    /// </summary>
    public TestChild(int y)
        : base(y)
    {
        this.y = y;
        Debug.Log("TestChild Y = " + y);
    }
}
