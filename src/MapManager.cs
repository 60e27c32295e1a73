/*
 * Lays out an isometric diamond of cube meshes under one parent scaled to 0.01. InitMap walks
 * screen coordinates in half-chip rows, and every other row is shifted by half a chip width. It
 * converts each point to grid indices with getGx and getGy and keeps only indices from 0 to 10.
 */
using UnityEngine;
using System.Runtime.InteropServices;

//地图管理器
public class MapManager : Singleton< MapManager > {
  //屏幕高度
  private int SCREEN_H = 500;
  //屏幕宽度
  private int SCREEN_W = 500;
  //图块宽
  private int CHIP_W = 100; 
  //图块高
  private int CHIP_H = 50; 

  public MapManager() {
  }
 

  public void InitMap() {
    //创建mesh块的根节点
    GameObject layer1 = new GameObject();
    layer1.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
    int offset = 0;
    for (int y = 0; y <= SCREEN_H + CHIP_H; y += CHIP_H / 2) {
      for (int x = 0; x <= SCREEN_W + CHIP_W; x += CHIP_W) {
        // Example: x+offset 50 and y 25 give y/25=1 and x/50=1, so gx is 1 and gy is 0.
        int gx = getGx(x + offset, y);
        int gy = getGy(x + offset, y);
        if (gy < 0 || gx < 0 || gy > 10 || gx > 10){
          continue;
        }
        GameObject mesh = GameObject.CreatePrimitive(PrimitiveType.Cube);
        mesh.transform.parent = layer1.transform;
        mesh.transform.localScale = Vector3.one;
        mesh.name = gx + "_" + gy;
        mesh.transform.localPosition = new Vector3(x + offset, 0, y);
      }
      offset = offset == 0 ? CHIP_W / 2 : 0;
    } 


  }

  private int getGx(int x, int y) {
    return
    (int)(0.5f * (y / (CHIP_H >> 1) + x / (CHIP_W >> 1)));
  }

  private int getGy(int x, int y) {
    return (int)(0.5f * (y / (CHIP_H >> 1) - x / (CHIP_W >> 1)));
  }
}
