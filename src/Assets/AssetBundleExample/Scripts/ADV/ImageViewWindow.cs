using UnityEngine;

/*
 * ADV用窓表示スクリプト
 */

public class ImageViewWindow : Window
{

}
