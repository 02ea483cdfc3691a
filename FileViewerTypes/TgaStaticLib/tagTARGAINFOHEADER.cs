// The 18-byte Targa file header, field by field in file order.
public struct tagTARGAINFOHEADER
{
    public byte idlength;
    public byte colourmaptype;
    public byte datatypecode;
    public short colourmaporigin;
    public short colourmaplength;
    public byte colormapdepth;
    public short x_origin;
    public short y_origin;
    public short width;
    public short height;
    public byte bits;
    public byte descriptor;
}
