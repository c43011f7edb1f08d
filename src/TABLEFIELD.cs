using System;

/*
    TABLEFIELD
    One cell of the pit and the ball in it

*/

[System.Serializable]
public class TABLEFIELD {

    public	int fieldstate;		//OBJSTAY, MOVEOUT or NOOBJECT
    public	bool movein;		//a moving ball has claimed this cell
    public	int destx;			//cell the ball moves to
    public	int desty;
    public	int reservedx;		//side cell claimed by a diagonal slide, -1 if none
    public	int reservedy;
    public	FIELDOBJECT @object;
}
