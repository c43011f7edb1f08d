using System;

/*
    FIELDOBJECT
    The ball standing or moving in a cell

*/

[System.Serializable]
public class FIELDOBJECT {

    public	int objtype;		//NOTHING, a ball type or EXPLODE
    public	int logstate;
    public	int movstate;		//STANDING or a move direction
    public	int logstatecount;	//ms left of the logic state
    public	int movstatecount;	//ms left of the move
    public	int animstate;		//frame of the animation
    public	int animstatecount;	//ms left of the frame
    public	float angleX;
    public	float angleZ;
}
